using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace MorphVOXCheck
{
    /// <summary>
    /// Static helpers that open a web page from the installer's dialogs.
    /// </summary>
    public class MorphCheckUtil
    {
        #region ShellExecute

        /// <summary>
        /// Returns the string to the default Browser executable or an empty string if not found.
        /// </summary>
        /// <returns>Path to default browser or empty string</returns>
        public static string GetDefaultBrowserPath()
        {
            string key = string.Empty;

            Microsoft.Win32.RegistryKey regkey = null;
            // A missing registry key or value throws out of this method through the finally block,
            // so callers must catch.
            try
            {
                // get default browser from HKEY_CLASSES_ROOT\http\shell\open\command
                regkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false);
                // get rid of the enclosing quotes and path to executable
                key = regkey.GetValue(null).ToString().ToLower().Replace("\"", "");

                // The user's class registration holds no executable, so the machine-wide HTTP
                // handler is read instead.
                if (key.IndexOf(".exe") == -1)
                {
                    // no executable found there - try the machine-wide class registration instead
                    regkey.Close();
                    regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\HTTP\shell\open\command", false);
                    key = regkey.GetValue(null).ToString().ToLower().Replace("\"", "");
                }

                // Change this in case your browser does not contain .exe as extension
                if (key.IndexOf(".exe") >= 0)
                {
                    if (!key.EndsWith("exe"))
                    {
                        // Drops the command-line arguments. For example, "c:\b\web.exe -url %1"
                        // becomes "c:\b\web.exe".
                        key = key.Substring(0, key.LastIndexOf(".exe") + 4);
                    }

                    // check whether our executable is available
                    if (!File.Exists(key))
                    {
                        // A path that does not exist is reported as an empty string, the same as
                        // not found.
                        key = string.Empty;
                    }
                }
                else
                {
                    key = string.Empty;
                }
            }
            finally
            {
                if (regkey != null)
                    regkey.Close();
            }

            return key;
        }

        /// <summary>
        /// Opens the given url in the default browser.
        /// </summary>
        /// <param name="url"></param>
        public static void LaunchBrowser(IWin32Window parent, string url)
        {
            // Every failure is swallowed, so clicking a link never throws into the installer
            // dialog.
            try
            {
                // Create a new Process object
                Process temProcess = new Process();

                string defaultBrowserPath = string.Empty;
                try
                {
                    defaultBrowserPath = GetDefaultBrowserPath();
                }
                catch
                {
                }
                if (defaultBrowserPath.Length > 0)
                {
                    // Default browser path 
                    temProcess.StartInfo.FileName = GetDefaultBrowserPath();
                    // URL to open in browser
                    temProcess.StartInfo.Arguments = url;
                }
                else
                {
                    // With no browser path, the shell opens the URL with whatever handler is
                    // registered for it.
                    temProcess.StartInfo.FileName = url;
                    temProcess.StartInfo.Arguments = string.Empty;
                }

                temProcess.StartInfo.UseShellExecute = true;

                // Dont redirect the output to a stream
                temProcess.StartInfo.RedirectStandardOutput = false;

                // Start the process
                temProcess.Start();
                temProcess.Dispose();
            }
            catch
            {
            }
        }

        #endregion
    }
}
