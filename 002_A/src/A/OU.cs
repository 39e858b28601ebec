/*
 * Exposes host services to plug-ins through IAppPlugInterface: the app version, handler objects
 * chosen by type GUID, license status text, and shell actions such as opening a URL or mail and
 * checking for updates. Deriving from MarshalByRefObject lets callers in another application
 * domain use it by reference. Each license call fetches an SSY record through NSY.MY for the given
 * product id.
 */
#region References
using System;
using ZalriDor.Security.Client.Helpers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using ZalriDor.MorphVOX.PluginInterface;
#endregion
namespace A
{
    public class OU : MarshalByRefObject, IAppPlugInterface, IDisposable
    {
        public OU()
        {
        }


        public void Dispose()
        {
        }


        public string GetAppVersion()
        {
            return Application.ProductVersion;
        }


        public object GetAppHandler(Guid handlerType)
        {
            // Each call returns a new handler for one of the five known type GUIDs and null for
            // any other, so callers must check for null.
            if (AppHandlerTypes.FileFormatHandler == handlerType)
            {
                return new FileFormatHandler();
            }
            if (AppHandlerTypes.FilterHandler == handlerType)
            {
                return new MorphVOXPro.CFilterHandler();
            }
            if (AppHandlerTypes.StreamSoundBufferHandler == handlerType)
            {
                return new ZalriDor.MorphVOXPro.WTAppPlugStreamSoundBufferHandler();
            }
            if (AppHandlerTypes.AppHandler == handlerType)
            {
                return new AppHandler();
            }
            if (AppHandlerTypes.VoiceSplicerHandler == handlerType)
            {
                return new MO();
            }
            return null;
        }


        public bool IsActivated(int productID)
        {
            SSY license = NSY.MY(productID);
            // True only for the Activated status, so trial, subscription, offline and
            // not-connected states all count as not activated.
            return PSY.Activated == license.Status;
        }


        public string GetLicenseInformation(int productID)
        {
            string result = string.Empty;
            SSY license = NSY.MY(productID);
            // Splits MinutesLeft into whole days, hours and minutes. For example, 3000 minutes
            // gives 2 days (3000/1440 truncated), 2 hours ((3000-2880)/60) and 0 minutes.
            int num = (int)(license.MinutesLeft / 60.0 / 24.0);
            int num2 = (int)((license.MinutesLeft - num * 24 * 60) / 60.0);
            int num3 = license.MinutesLeft - num * 24 * 60 - num2 * 60;
            // A status with no case here leaves the result empty. The subscription text fills in
            // only the day count.
            switch (license.Status)
            {
                case PSY.Activated:
                    result = string.Format(MorphVOXPro.MyResources.ABOUT_LIC_USER, license.User);
                    result += Environment.NewLine;
                    break;

                case PSY.NotConnected:
                case PSY.Offline:
                    result = license.User + SJ.MY(408) + MorphVOXPro.MyResources.ABOUT_NOTCONNECTED;
                    break;

                case PSY.Trial:
                    result = string.Format(MorphVOXPro.MyResources.ABOUT_DAYSLEFT, num, num2, num3);
                    break;

                case PSY.Expired:
                    result = MorphVOXPro.MyResources.ABOUT_EXPIRED2;
                    break;

                case PSY.Subscription:
                    result = string.Format(MorphVOXPro.MyResources.ABOUT_DAYSLEFT, num);
                    break;
            }
            return result;
        }


        public void DeleteLicense(int productID)
        {
            // The license is deleted only when the user answers Yes.
            if (DialogResult.Yes == MessageBox.Show(MorphVOXPro.MyResources.DELETELICENSE_TEXT, MorphVOXPro.MyResources.DELETELICENSE_TITLE, MessageBoxButtons.YesNo))
            {
                NSY.DeleteLicence(productID);
            }
        }


        public void LaunchURL(int productID, string version, string url)
        {
            ShellHelper.ShowFormattedMessage(null, url, productID, version);
        }


        public void LaunchEmail(int productID, string email)
        {
            ShellHelper.LaunchMail(null, email);
        }


        public void LaunchPurchaseUrl(int productID)
        {
            NSY.MY(null, string.Empty, productID, string.Empty);
        }


        /// <summary>
        /// Builds the update URL from encoded fragments plus the product id and version. It adds
        /// the ad id and type when NSY.YY returns one for the product, and the UI culture name only
        /// when it could be read. The result goes to ShellHelper.ShowMessage.
        /// </summary>
        public void CheckForUpdate(int prodID, string prodVersion)
        {
            string culture = string.Empty;
            // Any failure while reading the culture leaves it empty, so the culture part is
            // skipped.
            try
            {
                if (Thread.CurrentThread.CurrentUICulture != null)
                {
                    culture = Thread.CurrentThread.CurrentUICulture.Name;
                }
            }
            catch
            {
            }
            string url = SJ.MY(65122);
            url += SJ.MY(65215);
            url = url + prodID + SJ.MY(8404) + prodVersion;
            GMY ad = NSY.YY(prodID);
            if (ad != null)
            {
                url = url + SJ.MY(8415) + ad.AdId + SJ.MY(8428) + ad.AdType;
            }
            if (culture.Length > 0)
            {
                url += SJ.MY(8445) + culture;
            }
            ShellHelper.ShowMessage(null, url);
        }
    }
}
