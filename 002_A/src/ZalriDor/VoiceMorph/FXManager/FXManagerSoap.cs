#pragma warning disable 1591

namespace ZalriDor.VoiceMorph.FXManager {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://zalridor.com/DownloadService/", ConfigurationName="FXManager.FXManagerSoap")]
    public interface FXManagerSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPacksHash", ReplyAction="*")]
        GetPacksHashResponseGetPacksHashResult GetPacksHash(GetPacksHashRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPacksHash", ReplyAction="*")]
        System.Threading.Tasks.Task<GetPacksHashResponseGetPacksHashResult> GetPacksHashAsync(GetPacksHashRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackListFile", ReplyAction="*")]
        GetPackListFileResponseGetPackListFileResult GetPackListFile(GetPackListFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackListFile", ReplyAction="*")]
        System.Threading.Tasks.Task<GetPackListFileResponseGetPackListFileResult> GetPackListFileAsync(GetPackListFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackInfoFile", ReplyAction="*")]
        GetPackInfoFileResponseGetPackInfoFileResult GetPackInfoFile(GetPackInfoFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackInfoFile", ReplyAction="*")]
        System.Threading.Tasks.Task<GetPackInfoFileResponseGetPackInfoFileResult> GetPackInfoFileAsync(GetPackInfoFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackListFileLang", ReplyAction="*")]
        GetPackListFileLangResponseGetPackListFileLangResult GetPackListFileLang(GetPackListFileLangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackListFileLang", ReplyAction="*")]
        System.Threading.Tasks.Task<GetPackListFileLangResponseGetPackListFileLangResult> GetPackListFileLangAsync(GetPackListFileLangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackInfoFileLang", ReplyAction="*")]
        GetPackInfoFileLangResponseGetPackInfoFileLangResult GetPackInfoFileLang(GetPackInfoFileLangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackInfoFileLang", ReplyAction="*")]
        System.Threading.Tasks.Task<GetPackInfoFileLangResponseGetPackInfoFileLangResult> GetPackInfoFileLangAsync(GetPackInfoFileLangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackFile", ReplyAction="*")]
        GetPackFileResponseGetPackFileResult GetPackFile(GetPackFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackFile", ReplyAction="*")]
        System.Threading.Tasks.Task<GetPackFileResponseGetPackFileResult> GetPackFileAsync(GetPackFileRequest request);
    }
}

#pragma warning restore 1591
