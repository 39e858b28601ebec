using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using MorphVOXCheck;
using Xunit;

namespace VoiceChanger.Tests
{
    public class InstallerCheckTests : IDisposable
    {
        const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        static readonly string AddOnsFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZalriDor", "MorphVOX", "AddOns.xml");

        static InstallerCheckMorphVOX Installer(params string[] parameters)
        {
            // As the installer tooling does: the custom action's parameters go into the context.
            var context = new InstallContext();
            foreach (string p in parameters)
            {
                int eq = p.IndexOf('=');
                context.Parameters[p.Substring(0, eq)] = p.Substring(eq + 1);
            }
            return new InstallerCheckMorphVOX { Context = context };
        }

        readonly List<string> installed = new List<string>();

        // The uninstall entries that the test wrote go when it ends.
        public void Dispose()
        {
            foreach (string product in installed) Registry.LocalMachine.DeleteSubKeyTree(UninstallKey + product);
        }

        // An installed program as the uninstall registry lists it, with its folder.
        string InstalledProgram(string version, string folder)
        {
            string product = "Test" + Guid.NewGuid().ToString("N").Substring(0, 8) + " Program";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey + product))
            {
                key.SetValue("DisplayName", product);
                key.SetValue("DisplayVersion", version);
                key.SetValue("InstallLocation", folder);
            }
            Registry.ClassesRoot.CreateSubKey(@"Installer\Assemblies").Close();
            installed.Add(product);
            return product;
        }

        static bool Recorded(string pcode)
        {
            if (!File.Exists(AddOnsFile)) return false;
            var doc = new XmlDocument();
            doc.Load(AddOnsFile);
            return doc.SelectSingleNode("AddOns/AddOn[PCode='" + pcode + "']") != null;
        }

        [Fact]
        public void InstallRefusesWhenTheProgramIsNotInstalled()
        {
            var installer = Installer("addon=Pack", "product=Nowhere Program " + Guid.NewGuid().ToString("N"),
                "productID=7", "version=1.0.0", "pcode=P1");
            using (var closer = new ModalCloser())
            {
                var e = Assert.Throws<InstallException>(() => installer.Install(new Hashtable()));
                Assert.Contains("1.0.0", e.Message);
                Assert.Contains(typeof(FormMorphVOXUpdate), closer.Closed);
            }
        }

        [Fact]
        public void InstallRefusesAnOlderProgram()
        {
            string product = InstalledProgram("3.3.9", "/nonexistent");
            var installer = Installer("addon=Pack", "product=" + product, "productID=7", "version=3.4.0", "pcode=OLD");
            using (var closer = new ModalCloser())
            {
                Assert.Throws<InstallException>(() => installer.Install(new Hashtable()));
                Assert.Contains(typeof(FormMorphVOXUpdate), closer.Closed);
            }
            Assert.False(Recorded("OLD"));
        }

        [Fact]
        public void InstallRefusesAProgramThatIsNotTheSignedOne()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string product = InstalledProgram("3.4.1", folder);
            // An executable of the product's name that is not the signed program: this test assembly.
            File.Copy(typeof(InstallerCheckTests).Assembly.Location, Path.Combine(folder, product.Split(' ')[0] + ".exe"));
            var installer = Installer("addon=Pack", "product=" + product, "productID=7", "version=3.4.0", "pcode=UNSIGNED");
            using (var closer = new ModalCloser())
            {
                Assert.Throws<InstallException>(() => installer.Install(new Hashtable()));
                Assert.Contains(typeof(MorphVOXProInvalidDialog), closer.Closed);
            }
            Assert.False(Recorded("UNSIGNED"));
        }

        [Fact]
        public void InstallRecordsTheAddOnOnceAndUninstallRemovesIt()
        {
            string product = InstalledProgram("3.4.0", "/nonexistent");
            string pcode = "{" + Guid.NewGuid() + "}";
            Installer("addon=Pack", "product=" + product, "productID=7", "version=3.4.0", "pcode=" + pcode).Install(new Hashtable());
            Installer("addon=Pack", "product=" + product, "productID=7", "version=3.4.0", "pcode=" + pcode).Install(new Hashtable());
            var doc = new XmlDocument();
            doc.Load(AddOnsFile);
            Assert.Equal(1, doc.SelectNodes("AddOns/AddOn[PCode='" + pcode + "']").Count);

            // The uninstall action hands the product code in productID; the record is matched by its PCode.
            Installer("productID=" + pcode).Uninstall(new Hashtable());
            Assert.False(Recorded(pcode));
        }

        [Fact]
        public void InstallWithoutVersionChecksAndRecordsNothing()
        {
            string pcode = "NOVERSION";
            var installer = Installer("addon=Pack", "product=Nowhere Program", "productID=7", "version=", "pcode=" + pcode);
            using (var closer = new ModalCloser())
            {
                installer.Install(new Hashtable());
                Assert.Empty(closer.Closed);
            }
            Assert.False(Recorded(pcode));
        }
    }
}
