using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace ZalriDor.VoiceMorph.VoiceManager
{
  [GeneratedCode("System.ServiceModel", "4.0.0.0")]
  [ServiceContract(Namespace = "http://zalridor.example/DownloadService/", ConfigurationName = "VoiceManager.VoiceManagerSoap")]
  public interface VoiceManagerSoap
  {
    [OperationContract(Action = "http://zalridor.example/DownloadService/GetVoicePacksHash", ReplyAction = "*")]
    GetVoicePacksHashResponse GetVoicePacksHash(GetVoicePacksHashRequest request);

    [OperationContract(Action = "http://zalridor.example/DownloadService/GetVoicePacksHash", ReplyAction = "*")]
    Task<GetVoicePacksHashResponse> GetVoicePacksHashAsync(GetVoicePacksHashRequest request);

    [OperationContract(Action = "http://zalridor.example/DownloadService/GetVoicePackInfoFile", ReplyAction = "*")]
    GetVoicePackInfoFileResponse GetVoicePackInfoFile(GetVoicePackInfoFileRequest request);

    [OperationContract(Action = "http://zalridor.example/DownloadService/GetVoicePackInfoFile", ReplyAction = "*")]
    Task<GetVoicePackInfoFileResponse> GetVoicePackInfoFileAsync(GetVoicePackInfoFileRequest request);

    [OperationContract(Action = "http://zalridor.example/DownloadService/GetVoiceInfoFile", ReplyAction = "*")]
    GetVoiceInfoFileResponse GetVoiceInfoFile(GetVoiceInfoFileRequest request);

    [OperationContract(Action = "http://zalridor.example/DownloadService/GetVoiceInfoFile", ReplyAction = "*")]
    Task<GetVoiceInfoFileResponse> GetVoiceInfoFileAsync(GetVoiceInfoFileRequest request);

    [OperationContract(Action = "http://zalridor.example/DownloadService/GetVoicePackInfoFileLang", ReplyAction = "*")]
    GetVoicePackInfoFileLangResponse GetVoicePackInfoFileLang(GetVoicePackInfoFileLangRequest request);

    [OperationContract(Action = "http://zalridor.example/DownloadService/GetVoicePackInfoFileLang", ReplyAction = "*")]
    Task<GetVoicePackInfoFileLangResponse> GetVoicePackInfoFileLangAsync(GetVoicePackInfoFileLangRequest request);

    [OperationContract(Action = "http://zalridor.example/DownloadService/GetVoiceInfoFileLang", ReplyAction = "*")]
    GetVoiceInfoFileLangResponse GetVoiceInfoFileLang(GetVoiceInfoFileLangRequest request);

    [OperationContract(Action = "http://zalridor.example/DownloadService/GetVoiceInfoFileLang", ReplyAction = "*")]
    Task<GetVoiceInfoFileLangResponse> GetVoiceInfoFileLangAsync(GetVoiceInfoFileLangRequest request);

    [OperationContract(Action = "http://zalridor.example/DownloadService/GetVoicePackFile", ReplyAction = "*")]
    GetVoicePackFileResponse GetVoicePackFile(GetVoicePackFileRequest request);

    [OperationContract(Action = "http://zalridor.example/DownloadService/GetVoicePackFile", ReplyAction = "*")]
    Task<GetVoicePackFileResponse> GetVoicePackFileAsync(GetVoicePackFileRequest request);
  }
}
