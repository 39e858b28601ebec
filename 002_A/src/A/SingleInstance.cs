using System;
using ZalriDor.Security.Client.Helpers;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace A {
	/// <summary>
	/// Allows one copy of the application per executable name, brings an existing copy to the
	/// front, and runs the licence check before the main form is shown.
	/// </summary>
	public class SingleInstance {
		static System.Threading.Mutex instanceMutex;
		static string recordFile;
		[DllImport("user32.dll")]
		static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
		[DllImport("user32.dll")]
		static extern int SetForegroundWindow(IntPtr hWnd);
		[DllImport("user32.dll")]
		static extern int IsIconic(IntPtr hWnd);
		const int SW_RESTORE = 9;   // Restore
		/// <summary>
		/// Returns the main window of another process with the same process name and the same
		/// executable path, or IntPtr.Zero if none has a visible main window yet.
		/// </summary>
		static IntPtr FindRunningInstanceWindow()
		{
			IntPtr handle = IntPtr.Zero;
			Process current = Process.GetCurrentProcess();
			Process[] processes = Process.GetProcessesByName(current.ProcessName);
			foreach (Process process in processes)
			{
				if (process.Id != current.Id) {
					// Matching the full path keeps an unrelated program that shares the process
					// name from being activated.
					if (process.MainModule.FileName == current.MainModule.FileName) {
						if (process.MainWindowHandle != IntPtr.Zero) {
							handle = process.MainWindowHandle;
							break;
						}
					}
				}
			}
			return handle;
		}
		static void ActivateRunningInstance()
		{
			IntPtr handle = FindRunningInstanceWindow();
			if (handle != IntPtr.Zero) {
				// A minimized window is restored first, because bringing it to the foreground
				// alone leaves it minimized.
				if (IsIconic(handle) != 0)
					ShowWindow(handle, SW_RESTORE);            // Restore window if minimized
				SetForegroundWindow(handle);                       // Bring it to the foreground
			}
		}

		#region Name: RunSingleInstance, Returns: bool
		/// <summary>
		/// Returns false when another copy is already running or the licence check fails. Returns
		/// true even when the form reports Aborting and is never run. The form must be an MC, or
		/// the cast throws.
		/// </summary>
		public static bool RunSingleInstance(Form form)
		{
			if (IsAlreadyRunning()) {
				ActivateRunningInstance();
				return false;
			}

			// The executable's own icon is passed to the licence check as a bitmap.
			Icon icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
			if (!NSY.MY(ProductCode, Application.ProductVersion, Application.ProductName, false, icon.ToBitmap())) {
				return false;
			}
			if (!((MainForm)form).Aborting) {
				Application.Run(form);
			}
			ReleaseRecord();
			return true;
		} 
		#endregion
		#region Name: ProductCode, Decl: public static int ProductCode
		public static int ProductCode = 4110;
		#endregion
		#region Name: ProductVersionNumber, Decl: public static int ProductVersionNumber
		public static int ProductVersionNumber = 1529570;
		#endregion
		#region Name: CanRun, Returns: bool
		public static bool CanRun()
		{
			// Calling this also takes the process-wide mutex, just as RunSingleInstance does.
			if (IsAlreadyRunning())
				return false;       // Only 1 may run

			return true;            // allow to run
		}
		#endregion

		#region Name: IsAlreadyRunning, Returns: bool, Access: private
		static bool IsAlreadyRunning()
		{
			// Only the file name goes into the mutex name, so a renamed copy of the executable
			// gets its own mutex and can run alongside.
			string exeName = new FileInfo(Assembly.GetExecutingAssembly().Location).Name;

			bool createdNew;
			// The mutex is kept in a static field so its handle stays open for the life of the
			// process. If it were released to the collector, later instances would no longer see
			// it.
			instanceMutex = new System.Threading.Mutex(true, SJ.MY(28183) + exeName, out createdNew);

			if (createdNew) {
				// Ownership is given back straight away. Only the existence of the named mutex is
				// used as the signal, not its lock.
				instanceMutex.ReleaseMutex();
				// Mono keeps a named mutex inside its own process, so the running copy also leaves
				// its process id in a file of the same name, and a copy whose recorded process is
				// still alive counts as running.
				createdNew = !IsRecordedCopyAlive(Path.Combine(Path.GetTempPath(), SJ.MY(28183) + exeName));
			}

			return !createdNew;
		} 
		#endregion

		static bool IsRecordedCopyAlive(string pidFile)
		{
			recordFile = pidFile;
			int current = Process.GetCurrentProcess().Id;
			try {
				int recorded = int.Parse(File.ReadAllText(pidFile));
				Process other = Process.GetProcessById(recorded);
				// A process that started after the record was written only reuses the number.
				if (recorded != current && !other.HasExited && other.StartTime <= File.GetLastWriteTime(pidFile))
					return true;
			}
			catch {
				// No file, no number in it, or no such process: no other copy runs.
			}
			File.WriteAllText(pidFile, current.ToString());
			return false;
		}

		/// <summary>
		/// A copy whose window has closed takes its process id out of the record (unless another copy
		/// wrote its own since), so that a restart it starts is not taken for a second copy.
		/// </summary>
		static void ReleaseRecord()
		{
			try {
				if (File.ReadAllText(recordFile) == Process.GetCurrentProcess().Id.ToString())
					File.Delete(recordFile);
			}
			catch {
				// No record: nothing to release.
			}
		}
	}
}
