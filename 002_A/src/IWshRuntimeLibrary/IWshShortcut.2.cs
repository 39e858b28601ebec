/*
 * Declares a COM interop view of the Windows Script Host shortcut object with four members:
 * FullName, Save, IconLocation and TargetPath.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
	#region Helper classes

	/// <summary>
	/// TypeIdentifier with this Guid lets the runtime treat the interface as equivalent to the type
	/// library interface of the same Guid.
	/// </summary>
	[ComImport]
	[DefaultMember("FullName")]
	[Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
	[TypeIdentifier]
	public interface IWshShortcut
	{
        /// <summary>
        /// DispId 0 makes FullName the default member, matching DefaultMember above.
        /// </summary>
        [DispId(0)]
        string FullName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }

		/// <summary>
		/// Save persists the current property values to the shortcut file.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2001)]
		void Save();

        /// <summary>
        /// Strings cross as BSTRs in both directions.
        /// </summary>
        [DispId(1003)]
		string IconLocation { [DispId(1003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1005)]
        string TargetPath { [DispId(1005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
	}

	#endregion
	
}
