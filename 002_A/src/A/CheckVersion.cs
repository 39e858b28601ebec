/*
 * Calls NSY.MY with the product code and the running version, and only when it returns true passes
 * the three version strings it returns to EventHub.RaiseNE.
 */
using System.Windows.Forms;
using ZalriDor.Security.Client.Helpers;

namespace A
{
	class CheckVersion
	{
		#region Constructor, Destructor
		public CheckVersion()
		{
		}
		#endregion Constructor, Destructor
		public void Check()
		{
			string verHave, verNow, verTest;
			// get something from the server
			if (NSY.MY(SingleInstance.ProductCode, Application.ProductVersion, out verHave, out verNow, out verTest))
			{
				EventHub.Instance.RaiseNE(this, verHave, verNow, verTest);
			}
		}
	}
}
