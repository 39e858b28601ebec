namespace A {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Threading;

    using ZalriDor.MorphVOX.PluginInterface;

    /// <summary>
    /// Loads add-on files for PluginManager: lists the add-on types in a file and creates one of
    /// them with the program's UI culture, so its texts come in the program's language. A file
    /// that is no .NET assembly lists nothing.
    /// </summary>
    internal class PluginLoader {
        private readonly CultureInfo culture;

        public PluginLoader(CultureInfo culture) {
            this.culture = culture;
        }

        public List<string> GetPluginTypeNames(string path) {
            List<string> names = new List<string>();
            try {
                foreach (Type type in Assembly.LoadFrom(path).GetExportedTypes()) {
                    if (type.IsClass && !type.IsAbstract && typeof(IPlugInterface).IsAssignableFrom(type)) {
                        names.Add(type.FullName);
                    }
                }
            } catch {
            }
            return names;
        }

        public IPlugInterface CreatePlugin(string path, string typeName, object[] args) {
            Type type = Assembly.LoadFrom(path).GetType(typeName, true);
            CultureInfo previous = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = culture;
            try {
                return Activator.CreateInstance(type, args) as IPlugInterface;
            } finally {
                Thread.CurrentThread.CurrentUICulture = previous;
            }
        }
    }
}
