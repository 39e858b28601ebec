/*
 * What an add-on calls on the program: the host object that PluginManager hands over through
 * IPlugInterface.SetInfo (implemented by A.OU). GetAppHandler gives a handler object for one of
 * the ids in AppHandlerTypes.
 */
using System;

namespace ZalriDor.MorphVOX.PluginInterface
{
	public interface IAppPlugInterface
	{
		string GetAppVersion();

		object GetAppHandler(Guid handlerType);

		bool IsActivated(int productID);

		string GetLicenseInformation(int productID);

		void DeleteLicense(int productID);

		void LaunchURL(int productID, string version, string url);

		void LaunchEmail(int productID, string email);

		void LaunchPurchaseUrl(int productID);

		void CheckForUpdate(int prodID, string prodVersion);
	}

	/// <summary>
	/// The handler ids that IAppPlugInterface.GetAppHandler knows; any other id gives null.
	/// </summary>
	public static class AppHandlerTypes
	{
		public static readonly Guid FileFormatHandler = new Guid("6c1f0a52-3b7e-4d2a-9e55-0f2d7b1c4a01");

		public static readonly Guid FilterHandler = new Guid("6c1f0a52-3b7e-4d2a-9e55-0f2d7b1c4a02");

		public static readonly Guid StreamSoundBufferHandler = new Guid("6c1f0a52-3b7e-4d2a-9e55-0f2d7b1c4a03");

		public static readonly Guid AppHandler = new Guid("6c1f0a52-3b7e-4d2a-9e55-0f2d7b1c4a04");

		public static readonly Guid VoiceSplicerHandler = new Guid("6c1f0a52-3b7e-4d2a-9e55-0f2d7b1c4a05");
	}
}
