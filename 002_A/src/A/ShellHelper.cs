using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Security.Principal;
using System.Security.AccessControl;
using System;

using ZalriDor.Security.Client.Helpers;
using Microsoft.Win32;
using System.Security;


namespace A
{
	/// <summary>Shell and message helpers</summary>
	
	internal class ShellHelper
	{
		/// <summary>Creates the helper</summary>
		public ShellHelper()
		{
		}


		/// <summary>Shows a message</summary>
		/// <param name="owner">owner</param>
		/// <param name="message">message</param>
		public static void ShowMessage(IWin32Window owner, string message)
		{
			VSY.MY(owner, message);
		}


		/// <summary>Shows a message with product and version</summary>
		/// <param name="owner">owner</param>
		/// <param name="message">message</param>
		public static void ShowVersionedMessage(IWin32Window owner, string message)
		{
			string sURL = String.Empty;
			// The message is split at the last occurrence of the marker, and the trailing part is
			// kept apart so the formatting call never touches it.
			int index = message.LastIndexOf(SJ.MY(7882));
			if (-1 != index)
			{
				sURL = message.Substring(index);
				message = message.Substring(0, index);
			}

			string s = NSY.WY(SingleInstance.ProductCode, Application.ProductVersion, message);		// FormText Function
			// The split-off tail is appended unchanged after the formatted text, so it always ends
			// up last.
			if (sURL.Length > 0)
			{
				s += sURL;
			}
			VSY.MY(owner, s);
		}


		/// <summary>Shows a formatted message</summary>
		/// <param name="owner">owner</param>
		/// <param name="message">message</param>
		/// <param name="id">text id</param>
		/// <param name="version">version text</param>
		public static void ShowFormattedMessage(IWin32Window owner, string message, int id, string version)
		{
			string s = NSY.WY(id, version, message);							// FormText Function
			VSY.MY(owner, s);
		}


		/// <summary>Launches the mail client</summary>
		/// <param name="owner">owner</param>
		/// <param name="address">address</param>
		public static void LaunchMail(IWin32Window owner, string address)
		{
			try
			{
				Process process = new Process();
				// The address is added straight after the prefix, and shell execution lets the
				// system pick the registered handler for the resulting string.
				process.StartInfo.FileName = SJ.MY(7885) + address;
				process.StartInfo.UseShellExecute = true;
				process.StartInfo.RedirectStandardOutput = false;
				process.StartInfo.Arguments = String.Empty;
				process.Start();
			}
			catch (Exception e)
			{
				// The exception text follows the fixed message after a blank line.
				MessageBoxForm.UN(owner, MorphVOXPro.MyResources.MAILCLIENT_LAUNCH_TEXT + Environment.NewLine + Environment.NewLine + e.Message, MorphVOXPro.MyResources.MAILCLIENT_LAUNCH_TITLE);
			}
		}


		/// <summary>Launches an application</summary>
		/// <param name="owner">owner</param>
		/// <param name="command">command</param>
		public static void LaunchApplication(IWin32Window owner, string command)
		{
			try
			{
				Process process = new Process();
				// With shell execution on, the command may be a program, a document or a URL, and
				// no arguments are passed.
				process.StartInfo.FileName = command;
				process.StartInfo.UseShellExecute = true;
				process.StartInfo.RedirectStandardOutput = false;
				process.StartInfo.Arguments = String.Empty;
				process.Start();
			}
			catch
			{
				MessageBoxForm.UN(owner, string.Format(MorphVOXPro.MyResources.APPSTART_TEXT, command), MorphVOXPro.MyResources.APPSTART_TITLE);
			}//try
		}

		/// <summary>Gets a small icon</summary>
		/// <param name="file">file specification</param>
		/// <returns>icon</returns>
		public static Icon GetSmallIcon(string file)
		{
			Icon iconForFiles = null;
			try
			{
				// GetModuleHandle returns a handle only for a module already loaded in this
				// process; any other file goes through the associated-icon branch.
				IntPtr hInst = NativeMethods.TryGetModuleHandle(file);
				if (IntPtr.Zero != hInst)
				{
					const int IDI_APPLICATION = 32512;
					const uint IMAGE_ICON = 1;
					const int LR_SHARED = 0x8000;
					// 32512 is the standard application icon id; LR_SHARED means the system owns
					// the loaded handle, so it must not be destroyed by the caller.
					IntPtr h = NativeMethods.LoadImage(hInst, IDI_APPLICATION, IMAGE_ICON, 16, 16, LR_SHARED);
					if (IntPtr.Zero != h)
					{
						iconForFiles = Icon.FromHandle(h);
					}
				}
				else
				{
					// This branch ignores the loaded-module case and takes the icon the shell
					// associates with the file, then scales it to 16 by 16.
					iconForFiles = System.Drawing.Icon.ExtractAssociatedIcon(file);
					if (iconForFiles == null)
					{
						iconForFiles = System.Drawing.Icon.FromHandle(IntPtr.Zero);
					}
					else
					{
						using (Icon extracted = iconForFiles)
						{
							iconForFiles =  new Icon(extracted, new Size(16, 16));
						}
					}
				}
			}
			catch
			{
			}
			// Null is returned when loading fails or any exception is thrown.
			return iconForFiles;
		}


		/// <summary>Gets a large icon</summary>
		/// <param name="file">file specification</param>
		/// <returns>icon</returns>
		public static Icon GetLargeIcon(string file)
		{
			Icon iconForFiles = null;
			try
			{
				IntPtr hInst = NativeMethods.TryGetModuleHandle(file);
				if (IntPtr.Zero != hInst)
				{
					const int IDI_APPLICATION = 32512;
					const uint IMAGE_ICON = 1;
					const int LR_SHARED = 0x8000;
					// This works like GetSmallIcon, but asks for a 48 by 48 icon.
					IntPtr h = NativeMethods.LoadImage(hInst, IDI_APPLICATION, IMAGE_ICON, 48, 48, LR_SHARED);
					if (IntPtr.Zero != h)
					{
						iconForFiles = Icon.FromHandle(h);
					}
				}
				else
				{
					iconForFiles = System.Drawing.Icon.ExtractAssociatedIcon(file);
					if (iconForFiles == null)
					{
						iconForFiles = System.Drawing.Icon.FromHandle(IntPtr.Zero);
					}
					else
					{
						using (Icon extracted = iconForFiles)
						{
							iconForFiles = new Icon(extracted, new Size(48, 48));
						}
					}
				}
			}
			catch
			{
			}
			// Null is returned when loading fails or any exception is thrown.
			return iconForFiles;
		}

		/// <summary>Native methods</summary>
		private class NativeMethods
		{
			/// <summary>Loads an icon</summary>
			/// <param name="hInstance">module handle</param>
			/// <param name="lpIconName">icon name</param>
			[DllImport("user32.dll", EntryPoint = "LoadIcon")]
			internal static extern IntPtr LoadIcon(IntPtr hInstance, string lpIconName);


			/// <summary>Loads an image</summary>
			/// <param name="hInst">module handle</param>
			/// <param name="name">image id</param>
			/// <param name="type">image type</param>
			/// <param name="cx">width</param>
			/// <param name="cy">height</param>
			/// <param name="flags">load flags</param>
			[DllImport("user32.dll", EntryPoint = "LoadImage")]
			internal static extern IntPtr LoadImage(IntPtr hInst, int name, uint type, int cx, int cy, int flags);


			/// <summary>Gets a module handle</summary>
			/// <param name="lpModuleName">module name</param>
			[DllImport("kernel32.dll", EntryPoint = "GetModuleHandle")]
			internal static extern IntPtr GetModuleHandle(string lpModuleName);

			/// <summary>Gets a module handle; none where the system has no kernel32 (Mono on Linux),
			/// so the icon then comes from the file itself</summary>
			/// <param name="lpModuleName">module name</param>
			internal static IntPtr TryGetModuleHandle(string lpModuleName)
			{
				try
				{
					return GetModuleHandle(lpModuleName);
				}
				catch (EntryPointNotFoundException)
				{
				}
				catch (DllNotFoundException)
				{
				}
				return IntPtr.Zero;
			}


			/// <summary>Extracts icons from a file</summary>
			/// <param name="lpszFile">file</param>
			/// <param name="nIconIndex">icon index</param>
			/// <param name="phiconLarge">large icons</param>
			/// <param name="phiconSmall">small icons</param>
			/// <param name="nIcons">icon count</param>
			/// <returns>number of icons</returns>
			[DllImport("shell32.dll", EntryPoint = "ExtractIconEx", CharSet = CharSet.Auto)]
			internal static extern uint ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, uint nIcons);
		}
	}
}//namespace
