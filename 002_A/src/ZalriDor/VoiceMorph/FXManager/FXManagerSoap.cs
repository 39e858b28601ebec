#pragma warning disable 1591

namespace ZalriDor.VoiceMorph.FXManager {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://zalridor.com/DownloadService/", ConfigurationName="FXManager.FXManagerSoap")]
    public interface FXManagerSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPacksHash", ReplyAction="*")]
        A.GetPacksHashResponse GetPacksHash(A.GetPacksHashRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPacksHash", ReplyAction="*")]
        System.Threading.Tasks.Task<A.GetPacksHashResponse> GetPacksHashAsync(A.GetPacksHashRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackListFile", ReplyAction="*")]
        A.GetPackListFileResponse GetPackListFile(A.GetPackListFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackListFile", ReplyAction="*")]
        System.Threading.Tasks.Task<A.GetPackListFileResponse> GetPackListFileAsync(A.GetPackListFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackInfoFile", ReplyAction="*")]
        A.GetPackInfoFileResponse GetPackInfoFile(A.GetPackInfoFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackInfoFile", ReplyAction="*")]
        System.Threading.Tasks.Task<A.GetPackInfoFileResponse> GetPackInfoFileAsync(A.GetPackInfoFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackListFileLang", ReplyAction="*")]
        A.GetPackListFileLangResponse GetPackListFileLang(A.GetPackListFileLangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackListFileLang", ReplyAction="*")]
        System.Threading.Tasks.Task<A.GetPackListFileLangResponse> GetPackListFileLangAsync(A.GetPackListFileLangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackInfoFileLang", ReplyAction="*")]
        A.GetPackInfoFileLangResponse GetPackInfoFileLang(A.GetPackInfoFileLangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackInfoFileLang", ReplyAction="*")]
        System.Threading.Tasks.Task<A.GetPackInfoFileLangResponse> GetPackInfoFileLangAsync(A.GetPackInfoFileLangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackFile", ReplyAction="*")]
        A.GetPackFileResponse GetPackFile(A.GetPackFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalridor.com/DownloadService/GetPackFile", ReplyAction="*")]
        System.Threading.Tasks.Task<A.GetPackFileResponse> GetPackFileAsync(A.GetPackFileRequest request);
    }
}

#pragma warning restore 1591
