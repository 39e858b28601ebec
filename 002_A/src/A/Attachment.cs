using System;

namespace A
{
	/// <summary>
	/// A named attachment that holds either bytes in memory or a path to a temporary file. Only the
	/// path form deletes its file when disposed or finalized.
	/// </summary>
	public class Attachment : IDisposable
	{
		#region Fields
		Guid	id;
		string	name;
		byte[]	data;
		int		length;
		DateTime created;
		bool	isTempFile;
		string	filePath;
		#endregion

		#region Properties

		//==============================================================================
		#region Name: Id, Decl: public Guid Id
		public Guid Id {
			get {return id;}
		}
		#endregion

		#region Name: Name, Decl: public string Name
		public string Name {
			get {return name;}
		}
		#endregion

		#region Name: IsTempFile, Decl: public bool IsTempFile
		public bool IsTempFile {
			get {return isTempFile;}
		}
		#endregion

		#region Name: FilePath, Decl: public string FilePath
		public string FilePath {
			get {return filePath;}
		}
		#endregion

		#region Name: Data, Decl: public byte[] Data
		public byte[] Data {
			get {return data;}
		}
		#endregion

		#region Name: Length, Decl: public int Length
		public int Length {
			get {return length;}
		}
		#endregion

		#region Name: Created, Decl: public DateTime Created
		public DateTime Created {
			get {return created;}
		}
		#endregion
		//==============================================================================
		#endregion

		#region Methods

		#region Name: Attachment, Decl: public Attachment(Guid guid, string displayName, byte[] bytes, int size)
		public Attachment(Guid guid, string displayName, byte[] bytes, int size)
		{
			id = guid;
			isTempFile = false;
			name = displayName;
			data = bytes;
			length = size;
			created = DateTime.Now;
		}
		#endregion

		#region Name: Attachment, Decl: public Attachment(Guid guid, string path)
		/// <summary>
		/// Data stays null and Length stays 0 here. The file at the path is owned by this object
		/// and is deleted on cleanup.
		/// </summary>
		public Attachment(Guid guid, string path)
		{
			id = guid;
			isTempFile = true;
			filePath = path;
			name = System.IO.Path.GetFileName (path);
			created = DateTime.Now;
		}
		#endregion

		#region Name: Attachment, Decl: ~Attachment()
		/// <summary>
		/// The finalizer still deletes the temporary file if Dispose was never called.
		/// </summary>
		~Attachment()
		{Cleanup(false);}
		#endregion

		#region Name: Dispose, Returns: void
		public void Dispose()
		{
			Cleanup(true);
			// After Dispose, the finalizer has nothing left to do, so it is skipped.
			System.GC.SuppressFinalize(this);
		} 
		#endregion
		#region Name: Cleanup, Returns: void, Access: private
		/// <summary>
		/// Runs at most once. A failed delete, such as a locked or missing file, is ignored and is
		/// not retried, because disposed is set either way.
		/// </summary>
		private void Cleanup(bool disposing)
		{
			if(false == disposed)
			{
				if(isTempFile)
				{
					try
					{
						System.IO.File.Delete(filePath);
						// IsTempFile reads false only after a successful delete.
						isTempFile = false;
					}
					catch{}
				}
				disposed = true;
			}
		} 
		#endregion

		#region Name: disposed, Decl: private bool disposed
		private bool disposed;
		#endregion
		#endregion
	}
}
