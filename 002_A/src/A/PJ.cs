/*
 * Loads an assembly from the executing assembly's manifest resources. The static constructor
 * registers both resolve handlers before loading the derived name. Resolution then reaches
 * OnAssemblyResolve, which passes the same-named resource stream to YJ.MY and loads the returned
 * bytes. OnResourceResolve answers resource lookups with that assembly. MY is empty; calling it
 * only forces the static constructor to run.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace A
{
	internal class PJ
	{
		private static readonly Assembly embeddedAssembly;

		static PJ()
		{
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string text = GetEmbeddedName(executingAssembly);
			embeddedAssembly = Assembly.Load(text);
		}

		internal static void MY()
		{
		}

		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string text = GetEmbeddedName(executingAssembly);
			if (args.Name.StartsWith(text))
			{
				Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(text);
				byte[] buffer = YJ.MY(97L, manifestResourceStream);
				manifestResourceStream.Close();
				return Assembly.Load(buffer);
			}
			return null;
		}

		private static string GetEmbeddedName(Assembly assembly)
		{
			string fullName = assembly.FullName;
			int commaIndex = fullName.IndexOf(',');
			if (commaIndex >= 0)
			{
				fullName = fullName.Substring(0, commaIndex);
			}
			// Keeps the simple name before the first comma and appends '&', so a full name
			// beginning "App, Version=" gives "App&".
			return fullName + '&';
		}

		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			if (embeddedAssembly != null)
			{
				string[] manifestResourceNames = embeddedAssembly.GetManifestResourceNames();
				foreach (string text in manifestResourceNames)
				{
					if (text == args.Name)
					{
						return embeddedAssembly;
					}
				}
				return null;
			}
			return embeddedAssembly;
		}
	}
}
