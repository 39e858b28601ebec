/*
 * Resolves assemblies from this assembly's manifest resources. MY decodes a list of name and
 * resource pairs and writes the pairs with a certain resource prefix next to the executing
 * assembly if those files are absent. It records every other pair in g_assemblings and then hooks
 * AppDomain.AssemblyResolve. OnAssemblyResolve matches each requested name against those patterns,
 * loads the resource bytes with optional symbols, and caches the result in g_assemblies.
 * Dependencies are found this way only after MY has run.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;

namespace A {

// EmbeddedAssemblyLoader
internal class EmbeddedAssemblyLoader 
{
		#region Constructors

		// Constructor
		public EmbeddedAssemblyLoader() { }

		/// <summary>
		/// Cache of assemblies already loaded, keyed by matched name pattern. It also serves as the lock
		/// object that serializes OnAssemblyResolve.
		/// </summary>
		private static readonly Hashtable g_assemblies  = new Hashtable();
		private static readonly Hashtable g_assemblings = new Hashtable();

		#endregion

		#region Methods

		// ProcessAssembly
		internal static void MY()
		{
			string encoded = "ﾲﾐﾍﾏﾗﾸﾓﾊﾚￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￊ\uFFD1ￏ\uFFD1ￌ\uFFD1ￍￎￌￌￋￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂￎￋﾞￇￆﾙￍￎﾚﾙﾚￆﾜￎￌￋﾟﾐﾏￋﾑﾔￎﾚﾚￆﾜￏ\uFFC8ﾓﾨﾒﾹﾽﾜﾵﾜﾧﾮￂￂﾟﾲﾐﾍﾏﾗﾬﾔﾖﾑﾫﾆﾏﾚﾌￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￊ\uFFD1ￏ\uFFD1\uFFC8ￆￊￏ\uFFD1ￍￎￌￎￊￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂￎￋﾞￇￆﾙￍￎﾚﾙﾚￆﾜￎￌￋﾟﾶﾶￋﾯﾱﾓﾌￆﾐﾼﾮﾼﾉﾰﾑﾗﾝﾝￎﾒￋﾘￂￂﾟﾰﾘﾘﾩﾐﾍﾝﾖﾌﾸﾓﾊﾚￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￊ\uFFD1ￏ\uFFD1ￌ\uFFD1ￍￎￌￍￏￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂￎￋﾞￇￆﾙￍￎﾚﾙﾚￆﾜￎￌￋﾟﾈﾱﾧￊﾔﾎￋￋﾌￔﾰﾥﾸﾕﾸﾖﾚﾽﾛﾈﾈﾮￂￂﾟﾯﾓﾊﾘﾖﾑﾶﾑﾋﾚﾍﾙﾞﾜﾚￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￊ\uFFD1ￏ\uFFD1ￏ\uFFD1ￍￎￌￏ\uFFC8ￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂￎￋﾞￇￆﾙￍￎﾚﾙﾚￆﾜￎￌￋﾟﾫﾺﾗﾍﾱﾺￍￎﾖﾱﾒﾍﾙﾌￏﾚﾔﾓﾶﾭﾽﾮￂￂﾟﾬﾽﾼﾐﾑﾋﾍﾐﾓﾌￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￊ\uFFD1ￏ\uFFD1ￌ\uFFD1ￍￎￌￏ\uFFC8ￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂￎￋﾞￇￆﾙￍￎﾚﾙﾚￆﾜￎￌￋﾟ\uFFD0ﾕﾑￋﾌﾋﾮﾚﾪﾚﾵﾷﾾﾏﾪ\uFFC8ﾯﾎￆﾽﾚﾘￂￂﾟﾬﾽﾬￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￊ\uFFD1ￏ\uFFD1ￌ\uFFD1ￍￎￌￏￆￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂￎￋﾞￇￆﾙￍￎﾚﾙﾚￆﾜￎￌￋﾟￋﾵﾼￍￆﾜﾙﾕﾎﾴﾼￆﾮﾫﾺﾫﾻﾅﾘﾷﾚﾮￂￂﾟﾬﾽﾥﾖﾏﾪﾋﾖﾓￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￊ\uFFD1ￏ\uFFD1ￌ\uFFD1ￍￎￌￏ\uFFC8ￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂￎￋﾞￇￆﾙￍￎﾚﾙﾚￆﾜￎￌￋﾟﾰﾹﾘﾕﾊﾍﾊﾨﾫ\uFFC8ﾍﾳﾉﾷﾜﾗﾪ\uFFD0ﾵ\uFFC9ￇﾾￂￂﾟﾶﾼﾬﾗﾞﾍﾏﾼﾐﾛﾚ\uFFD1ﾬﾗﾞﾍﾏﾥﾖﾏﾳﾖﾝￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￎ\uFFD1ￍ\uFFD1ￏ\uFFD1ￍￋ\uFFC9ￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂￎﾝￏￌﾚ\uFFC9ﾞﾜﾙￎￎ\uFFC9ￋﾙ\uFFC8ￌﾟﾥￔﾼﾆﾴﾖﾋﾫﾆﾫ\uFFC8ﾹﾞﾻﾬﾖﾖﾺﾳￍﾷﾘￂￂﾟﾲﾖﾜﾍﾐﾌﾐﾙﾋ\uFFD1ﾫﾐﾐﾓﾔﾖﾋ\uFFD1ﾹﾐﾍﾒﾌ\uFFD1ﾪﾶ\uFFD1ﾼﾐﾑﾋﾍﾐﾓﾌ\uFFD1ﾨﾚﾝﾩﾖﾚﾈￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂ\uFFC9\uFFD1ￏ\uFFD1ￏ\uFFD1ￏￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂￋﾞﾙﾙ\uFFC9\uFFC8ﾞￎￏￊￊￋￇﾚﾚￍﾟￊﾸﾵﾷﾭﾳﾷﾓﾋﾓﾛﾞﾚﾮￎﾙﾎﾑﾛﾌﾸﾮￂￂ";
			// Each character is bitwise-complemented to get the plain list, which is then split on
			// '`' into alternating entries: an even index holds a name and the odd index after it
			// holds that name's resource.
			char[] chars = encoded.ToCharArray();
			for (int i = 0; i < chars.Length; ++i)
				chars[i] = (char)~chars[i];
			encoded = new string(chars);
			string list = encoded;
			string[] parts = list.Split(new char[] {'`'});
			if (parts != null && parts.Length >= 0) {
				for (int index = 0; index < parts.Length; index += 2) {
					if (parts[index+1].StartsWith(SJ.MY(81770))) {
						try {
							Assembly assembly = Assembly.GetExecutingAssembly();
							string filePath = Path.Combine(Path.GetDirectoryName(assembly.Location), parts[index]);
							// A file that already exists is left as it is. Otherwise the matching
							// resource is read through YJ.MY and written out, and any exception in
							// this step is swallowed so startup continues.
							if (!File.Exists(filePath)) {
								foreach (string resourceName in assembly.GetManifestResourceNames()) {
									if (resourceName == parts[index+1]) {
										Stream stream = assembly.GetManifestResourceStream(resourceName);
										byte[] data = YJ.MY(97L, stream);
										using (FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
											file.Write(data, 0, data.Length);
										stream.Close();
									}
								}
							}
						} catch {
						}
					} else {
						g_assemblings[parts[index]] = parts[index+1];
					}
				}
			}
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
		}

		// WriteTempFile
		private static string WriteTempFile
			(byte[] Data, string TempFolderSubname, string AssemblyName,
			 string FileType)
		{
			// Files go in a subfolder of the user's temp path. If the file already exists, its
			// path is returned without rewriting it.
			TempFolderSubname = Path.Combine(
				Path.GetTempPath(),
				TempFolderSubname);
			string filePath = Path.Combine(TempFolderSubname, AssemblyName+FileType);
			if (!File.Exists(filePath)) {
				Directory.CreateDirectory(TempFolderSubname);
				FileStream fs = new FileStream(filePath, FileMode.Create, 
					             FileAccess.Write);
				fs.Write(Data, 0, Data.Length);
				fs.Close();
			}
            return filePath;
		}

		// MatchesName
		private static bool MatchesName(string Name, string Pattern)
		{
			try {
				string[] nameParts = Name.Split(new char[] { ',' });
				string[] patternParts = Pattern.Split(new char[] { ',' });
				for (int i = 0; i < nameParts.Length; i++) {
					nameParts[i] = nameParts[i].Trim();
				}
				for (int j = 0; j < patternParts.Length; j++) {
					patternParts[j] = patternParts[j].Trim();
				}
				foreach (string namePart in nameParts) {
					bool found = false;
					for (int k = 0; k < patternParts.Length; k++) {
						if (string.Equals(namePart, patternParts[k], StringComparison.CurrentCultureIgnoreCase)) {
							found = true;
							break;
						}
					}
					if (!found)
						return false;
				}
				return true;
			} catch {
			}
			return false;
		}

		// OnAssemblyResolve
		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs EA)
		{
			// The lock makes concurrent requests for the same name load it only once.
			lock (g_assemblies) {
				Assembly assembly = null;
				string name = EA.Name;
				string resource = string.Empty;
				string matchedKey = string.Empty;
				// The first matching key wins, and a cached assembly is returned at once. If no
				// key matches, resource stays empty and the method returns null.
				foreach (string key in g_assemblings.Keys) {
					if (MatchesName(name, key)) {
						assembly = g_assemblies[key] as Assembly;
						if (assembly != null)
							return assembly;
						resource = g_assemblings[key] as string;
						matchedKey = key;
						break;
					}
				}
				if (resource.Length == 0)
					return null;
				Assembly executing = Assembly.GetExecutingAssembly();
				foreach (string resourceName in executing.GetManifestResourceNames()) {
					if (resourceName == resource) {
						Stream stream = executing.GetManifestResourceStream(resourceName);
						byte[] data = YJ.MY(97L, stream);
						stream.Close();
						byte[] symbols = null;
						// Symbols are optional: a resource whose name is the assembly resource
						// name plus the SJ.MY(7882) suffix is read if present, and any failure
						// leaves symbols null.
						try {
							resource += SJ.MY(7882);
							foreach (string symbolsName in executing.GetManifestResourceNames()) {
								if (symbolsName == resource) {
									Stream symbolsStream = executing.GetManifestResourceStream(symbolsName);
									symbols = YJ.MY(97L, symbolsStream);
									symbolsStream.Close();
								}
							}
						} catch (Exception) {
						}
						bool loadFromFile = false;
						// If loading with symbols throws, the bytes are loaded without them. Only
						// FileLoadException and BadImageFormatException switch to the temp-file
						// path; any other exception leaves the handler.
						try {
							if (symbols == null)
								assembly = Assembly.Load(data);
							else {
								try {
									assembly = Assembly.Load(data, symbols);
								} catch (Exception) {
									assembly = Assembly.Load(data);
								}
							}
						} catch (FileLoadException) {
							loadFromFile = true;
						} catch (BadImageFormatException) {
							loadFromFile = true;
						}
						if (loadFromFile) {
							string shortName = GetShortName(name);
							// The temp subfolder is named from resource, which now carries the
							// symbols suffix. The file name is the short assembly name plus the
							// SJ.MY(81773) extension, and symbols are written beside it.
							string assemblyPath = WriteTempFile(
								data,
								resource,
								shortName,
								SJ.MY(81773));
							if (symbols != null) {
								WriteTempFile(
									symbols,
									resource,
									shortName,
									SJ.MY(81782));
							}
							assembly = Assembly.LoadFile(assemblyPath);
						}
						// Later requests for this key return from the cache. A listed resource
						// that is absent from the manifest falls through to return null and is not
						// cached.
						g_assemblies[matchedKey] = assembly;
						return assembly;
					}
				}
				return null;
			}
		}

		// GetShortName
		private static string GetShortName(string Name)
		{
			int pos = Name.IndexOf(',');
			if (pos >= 0)
				Name = Name.Substring(0, pos);
			return Name;
		}
		#endregion
}

} // A
