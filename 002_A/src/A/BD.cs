/*
 * Checks at startup that the running assembly's strong-name signature holds, and throws an
 * exception naming the assembly when it does not. MC picks the route: on runtime major version 4
 * or later outside Mono it hands off to RuntimeHost, which reaches the strong-name API through the
 * CLR hosting COM chain (CLRCreateInstance, then ICLRMetaHost.GetRuntime, then
 * ICLRRuntimeInfo.GetInterface, then ICLRStrongName). Otherwise it calls the flat mscoree.dll
 * export declared on BD. Both verifiers first compare a base64 byte list against the assembly's
 * public key token, then verify the file at the assembly's location, and fold any caught exception
 * into one error message. An empty location counts as a pass, and the flat-export route also
 * passes when mscoree.dll cannot be loaded.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;


namespace A
{
    /// <summary>
    /// Holds only static members; an instance carries no state.
    /// </summary>
    internal class BD
    {
        //
        // Summary:
        //     Enables strong-name verification of a specific assembly or all assemblies that
        //     have a specific public key.
        //
        // Parameters:
        //   pwzAssemblyPath:
        //     Unicode string that contains the fully qualified path of the file assembly to
        //     verify.
        //
        //   fForceVerification:
        //     Set to true to verify all assemblies, regardless of their public key. Set to
        //     false to verify only assemblies that have a public key that is listed in the
        //     registry. Verification of assemblies compiled with the /delaysign compiler option
        //     might fail, causing StrongNameSignatureVerificationEx() to return true, if you
        //     set fForceVerification to false.
        //
        //   pfWasVerified:
        //     Set to true if the assembly was strongly verified; otherwise, false.
        //
        // Returns:
        //     Returns true if the assembly was successfully verified; otherwise, false.
        [DllImport("mscoree.dll", CharSet = CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx(
                     [In, MarshalAs(UnmanagedType.LPWStr)] string pwzAssemblyPath,
                     [In, MarshalAs(UnmanagedType.U1)] bool fForceVerification,
                     [In, Out, MarshalAs(UnmanagedType.U1)] ref bool pfWasVerified);
        
        public BD()
        {
        }
        /// <summary>
        /// Type.GetType returns null when the named type cannot be resolved, so a non-null result
        /// means a type called Mono.Runtime is loaded, which is taken as running under Mono.
        /// </summary>
        private static bool IsMonoRuntime()
        {
            return !(Type.GetType("Mono.Runtime") == null);
        }
        /// <summary>
        /// Chooses the verifier by runtime: for example Environment.Version 4.0.30319.42000 has
        /// Major 4 and, outside Mono, goes through RuntimeHost; a version 2 runtime, or Mono at any
        /// version, falls through to the flat export below.
        /// </summary>
        internal static void MC()
        {
            // Base64 text whose decoded bytes must match the start of the assembly's public key
            // token; both verifiers take it unchanged.
            string skipvals = "FKifIe/pwTQ=";

            if (Environment.Version.Major >= 4)
            {
                if (!IsMonoRuntime())
                {
                    RuntimeHost.VerifyStrongName(skipvals);
                    // Returning here keeps the flat-export check from running a second time after
                    // the COM route has passed.
                    return;
                }
            }
            VerifyStrongName(skipvals);
        }
        /// <summary>
        /// Returns normally on a pass and otherwise throws a plain Exception; the caller gets no
        /// return value to inspect.
        /// </summary>
        internal static void VerifyStrongName(string skipvals)
        {
            Exception exception = null;
            // Acts as the pass flag: it starts false and is set true only by an explicit pass, so
            // any exception other than DllNotFoundException ends in the throw at the bottom.
            bool skipVerification = false;
            try
            {
                // A null or empty list skips the token comparison entirely.
                if (skipvals != null && skipvals.Length > 0)
                {
                    byte[] skipPkvals = Convert.FromBase64String(skipvals);
                    if (skipPkvals != null)
                    {
                        byte[] publicKey = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                        // Only the first skipPkvals.Length bytes of the token are compared; if the
                        // token is shorter, the indexing throws, and the catch below turns that
                        // into a failure.
                        for (int i = 0; i < skipPkvals.Length; i++)
                        {
                            if (skipPkvals[i] != publicKey[i])
                            {
                                throw new Exception("Public key mistmatch");
                            }
                        }
                    }
                }
                bool verified = false;
                string assemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
                // Location is an empty string for an assembly loaded from bytes rather than a
                // file; that case has no file to check and is passed.
                if (assemblyLocation == null || assemblyLocation.Length == 0)
                {
                    skipVerification = true;
                }
                else
                {
                    bool isOK = StrongNameSignatureVerificationEx(assemblyLocation, true, ref verified);
                    // Both results must be true to pass: for example isOK true with verified false
                    // still fails and reports both values in the message.
                    skipVerification = verified ? isOK : false;
                    if (!skipVerification)
                    {
                        throw new Exception(string.Format("Verification via API failed. Verified = {0}, Return={1}, Location={2}", verified, isOK, assemblyLocation));
                    }
                }
            }
            catch (DllNotFoundException)
            {
                // A missing mscoree.dll counts as a pass here; this catch has to stay ahead of the
                // general one, or the general handler would take it and report a failure.
                skipVerification = true;
            }
            catch (Exception ex)
            {
                // Catches the mismatch and API exceptions thrown above on purpose as well, so
                // their text ends up in the final message.
                exception = ex;
            }

            // The message appends the caught exception's text and type name, for example "...
            // tampered. Public key mistmatch (System.Exception)".
            if (!skipVerification)
            {
                string error = "Strong name validation for the assembly '" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
                if (exception != null)
                {
                    error = error + exception.Message + " (" + exception.GetType().FullName + ")";
                }
                throw new Exception(error);
            }
        }
        /// <summary>
        /// COM route used on runtime 4 and later, where the strong-name functions are reached
        /// through the hosting interfaces rather than the flat export.
        /// </summary>
        private class RuntimeHost
        {
            /// <summary>
            /// Returns an HRESULT; 0 (S_OK) is the only value the caller treats as success.
            /// </summary>
            [DllImport("mscoree.dll")]
            private static extern int CLRCreateInstance(ref Guid clsid, ref Guid iid, ref IntPtr ppInterface);

            public RuntimeHost()
            {
            }

            /// <summary>
            /// These CLSID/IID values are static fields rather than constants because the COM calls
            /// take them by ref, which needs a variable.
            /// </summary>
            private static Guid ClsidClrStrongName = new Guid(0xB79B0ACD, 0xF5CD, 0x409B, 0xB5, 0xA5, 0xA1, 0x62, 0x44, 0x61, 0x0B, 0x92);
            private static Guid IidClrStrongName = new Guid(0x9FD93CCF, 0x3280, 0x4391, 0xB3, 0xA9, 0x96, 0xE1, 0xCD, 0xE7, 0x7C, 0x8D);
            private static Guid ClsidClrMetaHost = new Guid(0x9280188D, 0x0E8E, 0x4867, 0xB3, 0x0C, 0x7F, 0xA8, 0x38, 0x84, 0xE8, 0xDE);
            private static Guid IidClrMetaHost = new Guid(0xD332DB9E, 0xB9B3, 0x4125, 0x82, 0x07, 0xA1, 0x48, 0x84, 0xF5, 0x32, 0x16);
            private static Guid IidClrRuntimeInfo = new Guid(0xBD39D1D2, 0xBA2F, 0x486A, 0x89, 0xB0, 0xB4, 0xB0, 0xCB, 0x46, 0x68, 0x91);
            
            /// <summary>
            /// Same steps as BD.VerifyStrongName, but with no DllNotFoundException case: every
            /// exception, a missing mscoree.dll included, ends in the failure throw, and the
            /// message omits the exception type name.
            /// </summary>
            internal static void VerifyStrongName(string skipvals)
            {
                bool skipVerification = false;
                Exception exception = null;
                try
                {
                    if (skipvals != null && skipvals.Length > 0)
                    {
                        byte[] skipPkvals = Convert.FromBase64String(skipvals);
                        if (skipPkvals != null)
                        {
                            byte[] publicKey = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                            for (int i = 0; i < skipPkvals.Length; i++)
                            {
                                if (skipPkvals[i] != publicKey[i])
                                {
                                    throw new Exception("Public Key mistmatch");
                                }
                            }
                        }
                    }

                    string assemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    if (assemblyLocation == null || assemblyLocation.Length == 0)
                    {
                        skipVerification = true;
                    }
                    else
                    {
                        // True only when the whole COM chain succeeds and reports the file
                        // verified; false from any step lands in the throw below.
                        skipVerification = VerifyWithClrHost(assemblyLocation);
                        if (!skipVerification)
                        {
                            throw new Exception("Verification via API failed.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                if (!skipVerification)
                {
                    string error = "Strong name validation for the assembly '" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
                    if (exception != null)
                    {
                        error = error + exception.Message;
                    }
                    throw new Exception(error);
                }
            }

            /// <summary>
            /// Walks three COM objects in order (meta host, runtime info for the current version,
            /// strong-name interface) and returns true only when the final verification returns
            /// S_OK and sets the verified byte nonzero; a failed HRESULT or null pointer at any
            /// step falls through to the false at the end.
            /// </summary>
            private static bool VerifyWithClrHost(string assemblyLocation)
            {
                ICLRMetaHost metaHost = null;
                ICLRRuntimeInfo runtimeInfo = null;
                ICLRStrongName strongName = null;
                try
                {
                    IntPtr metaHostPointer = IntPtr.Zero;
                    int res = CLRCreateInstance(ref ClsidClrMetaHost,
                                   ref IidClrMetaHost,
                                   ref metaHostPointer);
                    if (res == 0) // success == S_OK
                    {
                        if (metaHostPointer != IntPtr.Zero)
                        {
                            // GetObjectForIUnknown wraps the raw pointer in a runtime callable
                            // wrapper holding its own reference, so the Release right after drops
                            // the reference the API handed back and leaves the wrapper as owner.
                            metaHost = Marshal.GetObjectForIUnknown(metaHostPointer) as ICLRMetaHost;
                            int count = Marshal.Release(metaHostPointer);
                            string targetedRuntimeVersion = Environment.Version.ToString(); // Current targeted runtime
                            // Turns Environment.Version into the runtime version string GetRuntime
                            // takes: "4.0.30319.42000" loses its last part to become "4.0.30319"
                            // and then "v4.0.30319".
                            targetedRuntimeVersion = "v" + targetedRuntimeVersion.Substring(0, targetedRuntimeVersion.LastIndexOf('.'));
                            metaHostPointer = IntPtr.Zero;
                            // The same pointer variable is reset and reused to receive each
                            // interface in the chain.
                            res = metaHost.GetRuntime(targetedRuntimeVersion, ref IidClrRuntimeInfo, out metaHostPointer);
                            if (res == 0) // success == S_OK
                            {
                                if (metaHostPointer != IntPtr.Zero)
                                {
                                    runtimeInfo = Marshal.GetObjectForIUnknown(metaHostPointer) as ICLRRuntimeInfo;
                                    count = Marshal.Release(metaHostPointer);

                                    metaHostPointer = IntPtr.Zero;
                                    res = runtimeInfo.GetInterface(ref ClsidClrStrongName, ref IidClrStrongName, ref metaHostPointer);
                                    if (res == 0) // success == S_OK
                                    {
                                        if (metaHostPointer != IntPtr.Zero)
                                        {
                                            strongName = Marshal.GetObjectForIUnknown(metaHostPointer) as ICLRStrongName;
                                            count = Marshal.Release(metaHostPointer);

                                            byte lVerified = 0;
                                            // Passes 1 as the force flag, in the byte form this
                                            // interface declares, and reads the verified result
                                            // back as a byte.
                                            res = strongName.StrongNameSignatureVerificationEx(assemblyLocation, 1, ref lVerified);
                                            return (res == 0) && lVerified != 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                { 
                    // Runs on the early return as well, releasing the wrappers in the reverse of
                    // the order they were obtained.
                    if (strongName != null)
                    {
                        Marshal.ReleaseComObject(strongName);
                        strongName = null;
                    }
                    if (runtimeInfo != null)
                    {
                        Marshal.ReleaseComObject(runtimeInfo);
                        runtimeInfo = null;
                    }
                    if (metaHost != null)
                    {
                        Marshal.ReleaseComObject(metaHost);
                        metaHost = null;
                    }
                }
                // Reached when any HRESULT in the chain is nonzero or any returned pointer is
                // null.
                return false;
            }

            #region NestedTypes
            /// <summary>
            /// COM interfaces are matched by vtable slot, not name: the six placeholders keep
            /// GetInterface in the seventh slot after IUnknown, so their count and order must not
            /// change.
            /// </summary>
            [ComImport]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            [Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            private interface ICLRRuntimeInfo // CLR runtime
            {
                /// <summary>
                /// PreserveSig returns each HRESULT as an int instead of throwing, which is why
                /// callers compare results with 0.
                /// </summary>
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused00();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused01();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused02();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused03();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused04();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused05();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetInterface(ref Guid clsid, ref Guid iid, ref IntPtr ppUnk);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused07();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused08();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused09();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused10();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused11();
            }

            /// <summary>
            /// The twenty placeholders Unused00 to Unused19 put StrongNameSignatureVerificationEx
            /// in the twenty-first slot; adding or removing one shifts every later call.
            /// </summary>
            [ComImport]
            [Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface ICLRStrongName
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused00();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused01();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused02();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused03();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused04();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused05();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused06();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused07();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused08();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused09();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused10();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused11();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused12();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused13();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused14();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused15();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused16();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused17();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused18();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused19();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameSignatureVerificationEx(string wszFilePath, byte fForceVerification, ref byte pfWasVerified);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused21();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused22();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused23();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused24();
            }

            /// <summary>
            /// GetRuntime has to stay the first declared method and GetVersionFromFile the second
            /// to line up with the interface's slots.
            /// </summary>
            [ComImport]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            [Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
            private interface ICLRMetaHost // CLR metaHost
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetRuntime(string version, ref Guid iid, out IntPtr ppRuntime);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetVersionFromFile(string filePath, System.Text.StringBuilder buffer, ref uint bufferLength);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused02();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused03();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused04();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused05();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Unused06();
            }
            #endregion
        }
    }
}
