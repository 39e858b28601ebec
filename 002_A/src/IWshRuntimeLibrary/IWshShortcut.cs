/*
 * Declares the Windows Script Host shortcut interface for COM interop, with TypeIdentifier marking
 * it as an embedded type identified by its Guid. Each member is called through its DispId, and
 * strings cross as BSTR. Setting TargetPath or IconLocation changes only the shortcut object until
 * Save writes it to disk.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace IWshRuntimeLibrary 
{
    #region interfaces
    [ComImport, TypeIdentifier, DefaultMember("FullName"), Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    public interface IWshShortcut
    {
        [DispId(0)]
        string FullName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(1003)]
        string IconLocation { [MethodImpl(MethodImplOptions.InternalCall), DispId(1003)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1003)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(1005)]
        string TargetPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(1005)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1005)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2001)]
        void Save();
    }
    #endregion
}
