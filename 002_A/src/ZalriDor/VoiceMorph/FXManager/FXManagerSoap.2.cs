using ZalriDor.VoiceMorph.FXManager;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;

namespace ZalriDor.VoiceMorph.FXManager
{
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(Namespace = "http://zalridor.com/DownloadService/", ConfigurationName = "FXManager.FXManagerSoap")]
	public interface FXManagerSoap
	{
		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPacksHash", ReplyAction = "*")]
		A.CD GetPacksHash(A.WD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPacksHash", ReplyAction = "*")]
		Task<A.CD> GetPacksHashAsync(A.WD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackListFile", ReplyAction = "*")]
		A.TD GetPackListFile(A.RD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackListFile", ReplyAction = "*")]
		Task<A.TD> GetPackListFileAsync(A.RD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackInfoFile", ReplyAction = "*")]
		A.VD GetPackInfoFile(A.BD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackInfoFile", ReplyAction = "*")]
		Task<A.VD> GetPackInfoFileAsync(A.BD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackListFileLang", ReplyAction = "*")]
		A.QD GetPackListFileLang(A.DD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackListFileLang", ReplyAction = "*")]
		Task<A.QD> GetPackListFileLangAsync(A.DD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackInfoFileLang", ReplyAction = "*")]
		A.UD GetPackInfoFileLang(A.ZD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackInfoFileLang", ReplyAction = "*")]
		Task<A.UD> GetPackInfoFileLangAsync(A.ZD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackFile", ReplyAction = "*")]
		A.XD GetPackFile(A.OD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackFile", ReplyAction = "*")]
		Task<A.XD> GetPackFileAsync(A.OD request);
	}
}
