using ZalriDor.VoiceMorph.BkgManager;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;

namespace ZalriDor.VoiceMorph.BkgManager
{
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(Namespace = "http://zalridor.com/DownloadService/", ConfigurationName = "BkgManager.BkgManagerSoap")]
	public interface BkgManagerSoap
	{
		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPacksHash", ReplyAction = "*")]
		A.FD GetPacksHash(A.AD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPacksHash", ReplyAction = "*")]
		Task<A.FD> GetPacksHashAsync(A.AD request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackListFile", ReplyAction = "*")]
		A.YQ GetPackListFile(A.MQ request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackListFile", ReplyAction = "*")]
		Task<A.YQ> GetPackListFileAsync(A.MQ request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackInfoFile", ReplyAction = "*")]
		A.PQ GetPackInfoFile(A.SQ request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackInfoFile", ReplyAction = "*")]
		Task<A.PQ> GetPackInfoFileAsync(A.SQ request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackListFileLang", ReplyAction = "*")]
		A.NQ GetPackListFileLang(A.KQ request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackListFileLang", ReplyAction = "*")]
		Task<A.NQ> GetPackListFileLangAsync(A.KQ request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackInfoFileLang", ReplyAction = "*")]
		A.LQ GetPackInfoFileLang(A.HQ request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackInfoFileLang", ReplyAction = "*")]
		Task<A.LQ> GetPackInfoFileLangAsync(A.HQ request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackFile", ReplyAction = "*")]
		A.CQ GetPackFile(A.WQ request);

		[OperationContract(Action = "http://zalridor.com/DownloadService/GetPackFile", ReplyAction = "*")]
		Task<A.CQ> GetPackFileAsync(A.WQ request);
	}
}
