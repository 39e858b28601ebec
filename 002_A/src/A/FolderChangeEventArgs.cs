/*
 * Carries the details of one folder-watcher notification to event handlers: file name, text,
 * extension, description and a WatcherEventType status.
 */
using System;
using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// Summary description for FormDragEventArgs.
	/// </summary>
	public class FolderChangeEventArgs : System.EventArgs
	{
		private FolderWatcher.WatcherEventType _status;
		private string _fileName       = "";
		private string _text = "";
		private string _description    = "";
		private string _ext = "";

    /// <summary>
    /// Every field is overwritten here, so the empty-string defaults never show; passing null makes
    /// the matching property return null. The properties are read-only, so the data is fixed once
    /// the object is built.
    /// </summary>
    public FolderChangeEventArgs(string fileName, string text, string ext, string description, FolderWatcher.WatcherEventType status)
		{
      _fileName = fileName; 
      _text = text;
      _description = description;
      _ext = ext;
      _status = status;
		}

		public string FileName 
		{
			get { return _fileName; }
		}

    public string Description
		{
			get { return _description; }
		}

		public string Text
		{
			get { return _text; }
		}

		public string Extension
		{
			get { return _ext; }
		}

		public FolderWatcher.WatcherEventType Status
		{
			get { return _status; }
		}
	}
}
