using System;
using System.IO;

namespace A

{
	/// <summary>Watches a folder and reports file system changes</summary>
	
	public class FolderWatcher
	{

		/// <summary>Monitored path</summary>
		private String monitoredPath = SJ.MY(873);
		
		/// <summary>Monitored filter</summary>
		private String monitoredFilter = SJ.MY(7875);
		
		/// <summary>Underlying file system watcher</summary>
		private FileSystemWatcher watcher;
		
		/// <summary>Name of the last changed file</summary>
		private String name = "";
		
		/// <summary>Full path of the last changed file</summary>
		private String fullPath = "";
		
		/// <summary>Old name of the last renamed file</summary>
		private String oldName = "";
		
		/// <summary>Old full path of the last renamed file</summary>
		private String oldFullPath = "";
		
		/// <summary>Type of the last event</summary>
		private WatcherEventType eventType;

		/// <summary>Creates the watcher</summary>
		public FolderWatcher()
		{
			// This watcher is replaced inside Initialize, so the instance created here is never
			// used or attached to any handlers.
			this.watcher = new FileSystemWatcher();
			// Initialize runs before the overloaded constructors assign the path and filter, so
			// the inner watcher is built without them; Start copies the current values onto it.
			this.Initialize();
		}

		/// <summary>Creates the watcher</summary>
		/// <param name="path">track path</param>
		/// <param name="filter">track filter</param>
		public FolderWatcher(String path, String filter) : this()
		{
			// These assignments only update the fields; they reach the inner watcher when Start is
			// called.
			this.monitoredPath = path;
			this.monitoredFilter = filter;
		}

		/// <summary>Creates the watcher</summary>
		/// <param name="path">track path</param>
		public FolderWatcher(String path) : this()
		{
			this.monitoredPath = path;
		}

		/// <summary>Raised when a file system change is detected</summary>
		public event UpdateRequestHandler UpdateRequested;

		/// <summary>Monitored path</summary>
		public String MonitoredPath
		{
			// Changing the path or filter has no effect on a running watcher until Start is called
			// again.
			set { this.monitoredPath = value; }
			get { return this.monitoredPath; }
		}

		/// <summary>Monitored filter</summary>
		public String MonitoredFilter
		{
			set { this.monitoredFilter = value; }
			get { return this.monitoredFilter; }
		}


		/// <summary>Whether the watcher raises events</summary>
		public bool IsEnabledRaisingEvents
		{
			get { return this.watcher.EnableRaisingEvents; }
		}


		/// <summary>Name of the last changed file</summary>
		public String Name
		{
			get { return this.name; }
		}


		/// <summary>Old full path of the last renamed file</summary>
		public String OldFullPath
		{
			get { return this.oldFullPath; }
		}


		/// <summary>Full path of the last changed file</summary>
		public String FullPath
		{
			get { return this.fullPath; }
		}


		/// <summary>Old name of the last renamed file</summary>
		public String OldName
		{
			get { return this.oldName; }
		}


		/// <summary>Type of the last event</summary>
		public WatcherEventType EventType
		{
			get { return this.eventType; }
		}


		/// <summary>Starts watching the monitored path</summary>
		public void Start()
		{
			// When the folder does not exist, Start does nothing and raising stays off, which
			// callers can check through IsEnabledRaisingEvents.
			if (Directory.Exists(this.monitoredPath))
			{
				// Any exception from setting the path, the filter or enabling events is swallowed,
				// so a failed start shows up only as IsEnabledRaisingEvents being false.
				try
				{
					this.watcher.Path = this.monitoredPath;
					this.watcher.Filter = this.monitoredFilter;
					this.watcher.EnableRaisingEvents = true;
				}
				catch
				{
				}
			}
		}

		/// <summary>Stops watching</summary>
		public void Stop()
		{
			this.watcher.EnableRaisingEvents = false;
		}


		/// <summary>Sets up the watcher and its events</summary>
		private void Initialize()
		{
			this.watcher = new FileSystemWatcher();
			// Without LastWrite in this filter, content edits would raise no Changed event;
			// FileName and DirectoryName cover creation, deletion and renaming of both files and
			// folders.
			this.watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite;
			this.watcher.Changed += new System.IO.FileSystemEventHandler(this.OnChanged);
			this.watcher.Created += new System.IO.FileSystemEventHandler(this.OnCreated);
			this.watcher.Deleted += new System.IO.FileSystemEventHandler(this.OnDeleted);
			this.watcher.Renamed += new System.IO.RenamedEventHandler(this.OnRenamed);
		}


		/// <summary>Raises the update request</summary>
		/// <param name="args">change details</param>
		protected virtual void OnUpdateRequested(FolderChangeEventArgs args)
		{
			// The handlers run on a FileSystemWatcher worker thread, so the user's chosen culture
			// is applied to that thread before listeners run, letting any text they format follow
			// the chosen language.
			string cci = AppPreferences.Instance.CultureName;
			try
			{
				// An empty culture name leaves the thread culture unchanged; an unknown name
				// throws and is ignored, and listeners are still raised either way.
				if (cci.Length > 0)
				{
					System.Globalization.CultureInfo newCI = new System.Globalization.CultureInfo(cci);
					System.Threading.Thread.CurrentThread.CurrentCulture = newCI;
					System.Threading.Thread.CurrentThread.CurrentUICulture = newCI;
				}
			}
			catch
			{
			}
			// The event is copied before the null check, so a listener that unsubscribes
			// concurrently cannot cause a null reference here.
			this.UpdateRequested?.Invoke(this, args);
		}


		/// <summary>Handles a created file</summary>
		/// <param name="sender">sender</param>
		/// <param name="e">args</param>
		private void OnCreated(object sender, FileSystemEventArgs e)
		{
			/*----------------------------------- 
			'--- get the changed file full path
			'-----------------------------------*/
			this.name = e.Name;
			this.fullPath = e.FullPath;
			// The old name and path are cleared for every event except Renamed, so the public
			// properties never show rename data from an earlier event.
			this.oldFullPath = "";
			this.oldName = "";
			this.eventType = WatcherEventType.Created;
			// The fields are shared by all events and may be overwritten by the next one, so
			// listeners should read the FolderChangeEventArgs argument rather than the properties.
			this.OnUpdateRequested(new FolderChangeEventArgs(this.name, this.fullPath, this.oldName, this.oldFullPath, this.eventType));
		}


		/// <summary>Handles a renamed file</summary>
		/// <param name="sender">sender</param>
		/// <param name="e">args</param>
		private void OnRenamed(object sender, RenamedEventArgs e)
		{
			/*----------------------------------- 
			'--- get the changed file full path
			'-----------------------------------*/
			this.name = e.Name;
			this.fullPath = e.FullPath;
			this.oldFullPath = e.OldFullPath;
			this.oldName = e.OldName;
			this.eventType = WatcherEventType.Renamed;
			this.OnUpdateRequested(new FolderChangeEventArgs(this.name, this.fullPath, this.oldName, this.oldFullPath, this.eventType));
		}


		/// <summary>Handles a deleted file</summary>
		/// <param name="sender">sender</param>
		/// <param name="e">args</param>
		private void OnDeleted(object sender, FileSystemEventArgs e)
		{
			/*----------------------------------- 
			'--- get the changed file full path
			'-----------------------------------*/
			this.name = e.Name;
			this.fullPath = e.FullPath;
			this.oldFullPath = "";
			this.oldName = "";
			this.eventType = WatcherEventType.Deleted;
			this.OnUpdateRequested(new FolderChangeEventArgs(this.name, this.fullPath, this.oldName, this.oldFullPath, this.eventType));
		}


		/// <summary>Handles a changed file</summary>
		/// <param name="sender">sender</param>
		/// <param name="e">args</param>
		private void OnChanged(object sender, FileSystemEventArgs e)
		{
			/*----------------------------------- 
			'--- get the changed file full path
			'-----------------------------------*/
			this.name = e.Name;
			this.fullPath = e.FullPath;
			this.oldFullPath = "";
			this.oldName = "";
			this.eventType = WatcherEventType.Changed;
			this.OnUpdateRequested(new FolderChangeEventArgs(this.name, this.fullPath, this.oldName, this.oldFullPath, this.eventType));
		}

		/// <summary>Handler for update requests</summary>
		public delegate void UpdateRequestHandler(object sender, FolderChangeEventArgs args);

		/// <summary>Kind of file system event</summary>
		public enum WatcherEventType
		{
			Created,				//--- onFileCreated
			Deleted,				//--- onFileDeleted
			Renamed,				//--- onFileRenamed
			Changed					//--- onFileChanged
		}
	}
}
