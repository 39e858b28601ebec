// Stand-in for the installer tooling that runs an add-on's custom action (Mono's installutil loads the
// library and calls Install/Uninstall, but hands the installer none of the custom action's parameters).
// Usage: InstallHost [/u] [/name=value ...] LIBRARY.dll
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;

static class InstallHost
{
    static int Main(string[] args)
    {
        bool uninstall = false;
        string library = null;
        InstallContext context = new InstallContext();
        foreach (string arg in args)
        {
            int eq = arg.IndexOf('=');
            if (arg == "/u" || arg == "/uninstall") uninstall = true;
            else if (arg.StartsWith("/") && eq > 0) context.Parameters[arg.Substring(1, eq - 1)] = arg.Substring(eq + 1);
            else library = arg;
        }
        if (library == null)
        {
            Console.Error.WriteLine("usage: InstallHost [/u] [/name=value ...] LIBRARY.dll");
            return 2;
        }
        foreach (Type type in Assembly.LoadFrom(library).GetTypes())
        {
            RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
            if (!typeof(Installer).IsAssignableFrom(type) || run == null || !run.RunInstaller) continue;
            Installer installer = (Installer)Activator.CreateInstance(type);
            installer.Context = context;
            IDictionary state = new Hashtable();
            try
            {
                if (uninstall) installer.Uninstall(state);
                else
                {
                    installer.Install(state);
                    installer.Commit(state);
                }
                Console.WriteLine((uninstall ? "Uninstalled: " : "Installed: ") + type.FullName);
            }
            catch (Exception e)
            {
                if (!uninstall) installer.Rollback(state);
                Console.WriteLine("Failed: " + type.FullName + ": " + e.Message);
                return 1;
            }
        }
        return 0;
    }
}
