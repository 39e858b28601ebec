using System;
using System.Collections.Generic;
using System.Linq;

namespace A
{
	/// <summary>
	/// A typed list of Attachment objects. Removing an item does not dispose it, so the caller
	/// still owns any temporary file.
	/// </summary>
	public class AttachmentCollection : System.Collections.CollectionBase
	{
		#region Methods

		#region Name: AttachmentCollection, Decl: public AttachmentCollection()
		public AttachmentCollection()
		{
		}
		#endregion

		#region Name: Add, Returns: int
		public int Add(Attachment value)
		{
			return List.Add(value);
		}
		#endregion

		#region Name: Insert, Returns: void
		public void Insert(int index, Attachment value)
		{
			List.Insert(index, value);
		}

		#endregion

		#region Name: Remove, Decl: public void Remove(Attachment value)
		public void Remove(Attachment value)
		{
			// CollectionBase throws ArgumentException when the value is not in the list.
			List.Remove(value);
		}
		#endregion

		#region Name: Contains, Decl: public bool Contains(Attachment value)
		public bool Contains(Attachment value)
		{
			// Matching is by reference, since Attachment does not override Equals.
			return List.Contains(value);
		}
		#endregion

		#region Name: IndexOf, Decl: public int IndexOf(Attachment value)
		public int IndexOf(Attachment value)
		{
			return List.IndexOf(value);
		}
		#endregion

		#region Name: CopyTo, Decl: public void CopyTo(Attachment[] array, int index)
		public void CopyTo(Attachment[] Array, int index)
		{
			List.CopyTo(Array, index);
		}
		#endregion

		#region Name: this[ ], Returns: Attachment
		public Attachment this[int index]
		{
			get { return (Attachment)List[index]; }
			set { List[index] = value; }
		} 
		#endregion
		#endregion
	}
}
