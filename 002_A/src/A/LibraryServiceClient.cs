using System.ServiceModel;
using System.ServiceModel.Channels;

namespace A
{
	/// <summary>
	/// Contract of the preset-library web service: where the list of libraries and each library's
	/// preset list can be read, the list's version, and where a library's pack is downloaded.
	/// </summary>
	[ServiceContract]
	public interface ILibraryService
	{
		[OperationContract]
		string GetLibraryListUrl(int applicationID);

		[OperationContract]
		string GetLibraryListVersion(int applicationID);

		[OperationContract]
		string GetLibraryUrl(int applicationID, int productID);

		[OperationContract]
		string GetPackUrl(int productID);
	}

	/// <summary>
	/// Client of the preset-library web service.
	/// </summary>
	public class LibraryServiceClient : ClientBase<ILibraryService>
	{
		public LibraryServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
		{
		}

		public string GetLibraryListUrl(int applicationID)
		{
			return Channel.GetLibraryListUrl(applicationID);
		}

		public string GetLibraryListVersion(int applicationID)
		{
			return Channel.GetLibraryListVersion(applicationID);
		}

		public string GetLibraryUrl(int applicationID, int productID)
		{
			return Channel.GetLibraryUrl(applicationID, productID);
		}

		public string GetPackUrl(int productID)
		{
			return Channel.GetPackUrl(productID);
		}
	}
}
