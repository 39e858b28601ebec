#pragma warning disable 1591

namespace ZalriDor.VoiceMorph.VoiceManager {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://zalridor.com/DownloadService/", ConfigurationName="VoiceManager.VoiceManagerSoap")]
    public interface VoiceManagerSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetVoicePacksHash", ReplyAction="*")]
        GetVoicePacksHashResponseGetVoicePacksHashResult GetVoicePacksHash(GetVoicePacksHashRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetVoicePacksHash", ReplyAction="*")]
        System.Threading.Tasks.Task<GetVoicePacksHashResponseGetVoicePacksHashResult> GetVoicePacksHashAsync(GetVoicePacksHashRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetVoicePackInfoFile", ReplyAction="*")]
        GetVoicePackInfoFileResponseGetVoicePackInfoFileResult GetVoicePackInfoFile(GetVoicePackInfoFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetVoicePackInfoFile", ReplyAction="*")]
        System.Threading.Tasks.Task<GetVoicePackInfoFileResponseGetVoicePackInfoFileResult> GetVoicePackInfoFileAsync(GetVoicePackInfoFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetVoiceInfoFile", ReplyAction="*")]
        GetVoiceInfoFileResponseGetVoiceInfoFileResult GetVoiceInfoFile(GetVoiceInfoFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetVoiceInfoFile", ReplyAction="*")]
        System.Threading.Tasks.Task<GetVoiceInfoFileResponseGetVoiceInfoFileResult> GetVoiceInfoFileAsync(GetVoiceInfoFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetVoicePackInfoFileLang", ReplyAction="*")]
        GetVoicePackInfoFileLangResponseGetVoicePackInfoFileLangResult GetVoicePackInfoFileLang(GetVoicePackInfoFileLangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetVoicePackInfoFileLang", ReplyAction="*")]
        System.Threading.Tasks.Task<GetVoicePackInfoFileLangResponseGetVoicePackInfoFileLangResult> GetVoicePackInfoFileLangAsync(GetVoicePackInfoFileLangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetVoiceInfoFileLang", ReplyAction="*")]
        GetVoiceInfoFileLangResponseGetVoiceInfoFileLangResult GetVoiceInfoFileLang(GetVoiceInfoFileLangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetVoiceInfoFileLang", ReplyAction="*")]
        System.Threading.Tasks.Task<GetVoiceInfoFileLangResponseGetVoiceInfoFileLangResult> GetVoiceInfoFileLangAsync(GetVoiceInfoFileLangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetVoicePackFile", ReplyAction="*")]
        GetVoicePackFileResponseGetVoicePackFileResult GetVoicePackFile(GetVoicePackFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetVoicePackFile", ReplyAction="*")]
        System.Threading.Tasks.Task<GetVoicePackFileResponseGetVoicePackFileResult> GetVoicePackFileAsync(GetVoicePackFileRequest request);
    }
}

#pragma warning restore 1591
