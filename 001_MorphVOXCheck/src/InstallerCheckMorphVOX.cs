/*
 * Blocks an add-on installation unless a required host product of at least a given version is
 * registered as installed, and records the add-on in a shared XML list. Install reads its settings
 * from the installer context parameters, scans the machine's uninstall registry entries using
 * CompareVersions, then locates the product executable through FindExeFile and checks its
 * strong-name key and signing certificate in VerifySignature. A failed check shows one of two
 * modal dialogs and throws InstallException, so the installation is rolled back. On success
 * AddUninstallLink adds an entry to AddOns.xml under the common application data folder, and
 * Uninstall later removes an entry from that same file through RemoveUninstallLink.
 */
using System;
using System.Collections;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace MorphVOXCheck
{
    /// <summary>
    /// RunInstaller(true) lets installer tools, such as InstallUtil or a setup custom action,
    /// discover and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class InstallerCheckMorphVOX : Installer
    {
        /// <summary>
        /// Expected Base64 text of the executable's strong-name public key. VerifySignature
        /// compares it with the Base64 encoding of the full key blob, not a hash of it.
        /// </summary>
        private string _publicKeyHash = "ACQAAASAAACUAAAABgIAAAAkAABSU0ExAAQAAAEAAQCHDkS9jasFrorweTqkwoIsZd/Pi6HXwBM2Ok62mre2eIOfK44nvGBVd6s2cs/MacmDl2qofEFbYeYil4LQb+WNtBYQNiRHJAooU3OXDckQKCdRA8TQaMkAbausSb2HieZWXNJtWJpIu6m1EJSVF6ZE40HFXgI2dL43FytfXX8Jpw==";

        public InstallerCheckMorphVOX()
        {
            InitializeComponent();
        }

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose call releases the component container; a finalizer call
            // passes false and leaves managed objects alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
        #endregion

        /// <summary>
        /// Context.Parameters holds the /key=value arguments passed to the custom action, so a
        /// missing argument reads as null.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            // base.Install runs nested installers first; an exception thrown later in this method
            // still makes the framework roll them back.
            base.Install(stateSaver);

            // checkPassed only ever turns true during the scan, so one matching entry with a high
            // enough version is enough, even if other entries with the same name are older.
            bool checkPassed = false;
            string name = Context.Parameters["addon"];
            string product = Context.Parameters["product"];
            string productID = Context.Parameters["productID"];
            string version = Context.Parameters["version"];
            string pcode = Context.Parameters["pcode"];
            string assemblyPath = Context.Parameters["assembly"];
            string installedAppName = Context.Parameters["installappname"];

            // This stays empty when no passing entry has an InstallLocation, and FindExeFile then
            // falls back to its other search paths.
            string mvExePath = string.Empty;
            // If either product or version is empty, no check runs, no dialog appears and the
            // add-on is not recorded in AddOns.xml, but installation still succeeds.
            if (product.Length > 0 && version.Length > 0)
            {
                // An exception while reading one entry skips only that entry; any other exception
                // ends the scan silently. checkPassed keeps whatever it had already reached, so an
                // entry that matched before the failure still counts.
                try
                {
                    Microsoft.Win32.RegistryKey localRegistry = Microsoft.Win32.Registry.LocalMachine;
                    // Each subkey here is one installed program, and these subkeys are where the
                    // DisplayName, DisplayVersion and InstallLocation values are read from.
                    using (Microsoft.Win32.RegistryKey regKey = localRegistry.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
                    {
                    string[] subkeyNames = regKey.GetSubKeyNames();
                    foreach (string subKeyName in subkeyNames)
                    {
                        try
                        {
                        using (Microsoft.Win32.RegistryKey keyEntry = regKey.OpenSubKey(subKeyName))
                        {
                        object v = keyEntry.GetValue("DisplayName");
                        if (v != null && v is string)
                        {
                            string displayName = (string)v;
                            // The whole name must match, ignoring case: "Foo Pro" matches "foo
                            // pro" but not "Foo Pro 2".
                            if (product.ToLower() == displayName.ToLower())
                            {
                                v = keyEntry.GetValue("DisplayVersion");
                                if (v != null && v is string)
                                {
                                    string displayVersion = (string)v;
                                    // If either string is not a valid three-part version, the
                                    // exception is caught by the per-entry catch and only this
                                    // entry is skipped. Example: required "2.5.0" against
                                    // installed "2.6.1" gives 1, so the check passes.
                                    int verResult = CompareVersions(version, displayVersion);
                                    // A result of 0 or more means the installed DisplayVersion is
                                    // equal to or newer than the required version.
                                    if (verResult >= 0)
                                    {
                                        checkPassed = true;
                                        // A later passing entry overwrites mvExePath only when it
                                        // has a string InstallLocation, so the path comes from the
                                        // last such entry found.
                                        v = keyEntry.GetValue("InstallLocation");
                                        if (v != null && v is string)
                                        {
                                            mvExePath = (string)v;
                                        }
                                    }
                                }
                            }
                        }
                        }
                        }
                        catch
                        {
                        }
                    }
                    }
                }
                catch 
                {
                }

                if (checkPassed)
                {
                    // The result is an empty string when no matching executable is found in any of
                    // the three places searched.
                    string mvExeFile = FindExeFile(mvExePath, product);
                    // If no executable is found, the signature check is skipped and the add-on is
                    // still recorded.
                    if (mvExeFile.Length > 0)
                    {
                        if (!VerifySignature(mvExeFile))
                        {
                            // The dialog is modal, so the exception is thrown only after the user
                            // closes it.
                            MorphVOXProInvalidDialog mvDialog = new MorphVOXProInvalidDialog();
                            mvDialog.ShowDialog();
                            throw new InstallException("Terminating installation");
                        }
                    }

                    // The add-on is recorded only after the version check and the signature check
                    // have both passed.
                    AddUninstallLink(name, productID, pcode, assemblyPath);
                }
                else
                {
                    // The required version, not the installed one, is passed to the dialog so it
                    // can show the minimum needed.
                    FormMorphVOXUpdate updateDialog = new FormMorphVOXUpdate(name, version);
                    updateDialog.TopMost = true;
                    updateDialog.ShowDialog();

                    throw new InstallException("Installation Aborted: Upgrade to MorphVOX Pro version " + version + " is required.");
                }
            }
        }

        /// <summary>
        /// Returns false when any check fails or throws. checkPassed starts as true, so a path that
        /// does not exist returns true; Install only calls this with a non-empty path.
        /// </summary>
        private bool VerifySignature(string filePath)
        {
            bool checkPassed = true;
            try
            {
                if (File.Exists(filePath))
                {
                    Assembly assembly = null;
                    try
                    {
                        // Assembly.LoadFile throws for a native executable, and the catch below
                        // turns that into false.
                        assembly = Assembly.LoadFile(filePath);
                        try
                        {
                            // GetPublicKey returns an empty or null key for a file without a
                            // strong name; a null key makes ToBase64String throw, and the result
                            // is false.
                            byte[] publicKey = assembly.GetName().GetPublicKey();
                            string publicKeyString = Convert.ToBase64String(publicKey);
                            // Certificates are examined only once the public key matches exactly.
                            checkPassed = publicKeyString == _publicKeyHash;
                            if (checkPassed)
                            {
                                // CreateFromSignedFile throws when the file carries no
                                // Authenticode signature, which gives false.
                                X509Certificate cert = X509Certificate.CreateFromSignedFile(filePath);
                                // A certificate whose hash code is zero is treated as a failure.
                                if (cert.GetHashCode() != 0)
                                {
                                    string issuer = cert.Issuer;
                                    string keyEntry = "CN=";
                                    // Takes the text after the first "CN=" in the issuer. For
                                    // "O=Abc, CN=Abc Code CA" that text is "Abc Code CA", and it
                                    // must begin with a fixed prefix. An issuer with no "CN="
                                    // fails.
                                    int ndx = issuer.IndexOf(keyEntry);
                                    if (ndx != -1)
                                    {
                                        string substr = issuer.Substring(ndx + keyEntry.Length);
                                        if (!substr.StartsWith("VeriSign"))
                                        {
                                            checkPassed = false;
                                        }
                                    }
                                    else
                                    {
                                        checkPassed = false;
                                    }

                                    // The subject is checked only when the issuer passed, using
                                    // the same "CN=" rule with a different required prefix.
                                    if (checkPassed)
                                    {
                                        string subject = cert.Subject;
                                        int ssNdx = subject.IndexOf(keyEntry);
                                        if (ssNdx != -1)
                                        {
                                            // The substring runs to the end of the subject, so any
                                            // text after the common name does not affect the
                                            // StartsWith test.
                                            string substr = subject.Substring(ssNdx + keyEntry.Length);
                                            if (!substr.StartsWith("ZalriDor LLC"))
                                            {
                                                checkPassed = false;
                                            }
                                        }
                                        else
                                        {
                                            checkPassed = false;
                                        }
                                    }
                                }
                                else
                                {
                                    checkPassed = false;
                                }
                            }
                        }
                        catch
                        {
                            checkPassed = false;
                        }
                    }
                    catch 
                    {
                        checkPassed = false;
                    }
                }
            }
            catch 
            {
                // The outer catch also covers File.Exists, so every path out of this method
                // returns a bool without throwing.
                checkPassed = false;
            }

            return checkPassed;
        }

        /// <summary>
        /// Searches three places in order and stops at the first hit. The file name must start with
        /// the first word of product, ignoring case; the registry pass adds further rules.
        /// </summary>
        private string FindExeFile(string exePath, string product)
        {
            string fullPath = string.Empty;
            // product must contain a space; the prefix is the text before the first space, so "Foo
            // Pro" gives "foo".
            string prodName = product.Substring(0, product.IndexOf(" ")).ToLower();
            bool found = false;
            // First place searched: the InstallLocation read from the uninstall entry, when it is
            // set and the folder exists.
            if (exePath.Length > 0 && Directory.Exists(exePath))
            {
                string[] fileEntries = Directory.GetFiles(exePath, "*.exe");
                foreach (string fileName in fileEntries)
                {
                    string file = Path.GetFileName(fileName);
                    // Directory.GetFiles does not guarantee any order, so when several executables
                    // match, the one chosen is not fixed.
                    if (file.ToLower().StartsWith(prodName))
                    {
                        found = true;
                        fullPath = fileName;
                        break;
                    }
                }
            }

            if (!found)
            {
                // Second place searched: a folder named after the full product name, inside a
                // fixed vendor folder under Program Files.
                string fileDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "ZalriDor");
                fileDir = Path.Combine(fileDir, product);
                if (Directory.Exists(fileDir))
                {
                    string[] fileEntries = Directory.GetFiles(fileDir, "*.exe");
                    foreach (string fileName in fileEntries)
                    {
                        string file = Path.GetFileName(fileName);
                        if (file.ToLower().StartsWith(prodName))
                        {
                            found = true;
                            fullPath = fileName;
                            break;
                        }
                    }
                }
            }


            if (!found)
            {
                // Third place searched: the names of the Windows Installer assembly registration
                // subkeys, whose path segments are separated by '|'.
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot;
                Microsoft.Win32.RegistryKey keyEntry = regKey.OpenSubKey(@"Installer\Assemblies");
                string[] subkeyNames = keyEntry.GetSubKeyNames();
                foreach (string subKeyName in subkeyNames)
                {
                    string[] nameParts = subKeyName.Split('|');
                    string exeFileName = nameParts[nameParts.Length - 1].ToLower();
                    // The last segment must start with the prefix, must end in ".exe" and must not
                    // contain "jr", all ignoring case.
                    if (exeFileName.StartsWith(prodName) && 
                        !exeFileName.Contains("jr") && 
                        exeFileName.EndsWith(".exe"))
                    {
                        // Rebuilds a file path by joining the segments with backslashes:
                        // "C:|Program Files|Foo|foopro.exe" becomes "C:\Program
                        // Files\Foo\foopro.exe".
                        string[] vals = subKeyName.Split('|');
                        string pathFull = "";
                        bool first = true;
                        foreach (string val in vals)
                        {
                            if (!first)
                            {
                                pathFull += "\\";
                            }
                            pathFull += val;
                            first = false;
                        }
                        fullPath = pathFull;
                        break;
                    }
                }
            }
            // The result is empty only if all three searches failed; the registry path is returned
            // without checking that the file exists.
            return fullPath;
        }

        /// <summary>
        /// Returns the sign of target minus source. Both strings need at least three dot-separated
        /// integer parts, otherwise int.Parse or the array index throws; any parts after the third
        /// are ignored.
        /// </summary>
        private int CompareVersions(string source, string target)
        {
            // 0 = same, 1 = target is greater than source, -1 = target is less than source
            int compareResult = 0;

            // break down our version components
            string[] sourceComps = source.Split('.');
            int sMaj = int.Parse(sourceComps[0]);
            int sMin = int.Parse(sourceComps[1]);
            int sBld = int.Parse(sourceComps[2]);

            string[] targetComps = target.Split('.');
            int tMaj = int.Parse(targetComps[0]);
            int tMin = int.Parse(targetComps[1]);
            // The first component that differs decides the result. Source "2.9.5" against target
            // "2.10.0" gives 1, because 10 is greater than 9 as a number, whereas a string
            // comparison would say the opposite.
            int tBld = int.Parse(targetComps[2]);

            // compare major versions
            if (tMaj > sMaj)
            {
                compareResult = 1;
            }
            else if (tMaj < sMaj)
            {
                compareResult = -1;
            }
            else if (tMin > sMin)
            {
                compareResult = 1;
            }
            else if (tMin < sMin)
            {
                compareResult = -1;
            }
            else if (tBld > sBld)
            {
                compareResult = 1;
            }
            else if (tBld < sBld)
            {
                compareResult = -1;
            }
            else
            {
                compareResult = 0;
            }
            return compareResult;
        }

        /// <summary>
        /// Adds an AddOn entry to the shared AddOns.xml list unless one with the same PCode is
        /// already there. Every exception is swallowed, so this step can never fail the
        /// installation.
        /// </summary>
        private void AddUninstallLink(string name, string productID, string pcode, string assemblyPath)
        {
            string mvDataPath = string.Empty;
           
            try
            {
                // mvDataPath starts empty, so the += simply stores the folder. The per-user folder
                // is used only if the common-folder lookup throws.
                mvDataPath += System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            }
            catch
            {
                try
                {
                   mvDataPath += System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                }
                catch 
                {
                }
            }

            try
            {
                // The path is empty only if both folder lookups threw, and in that case nothing is
                // written.
                if (mvDataPath != string.Empty)
                {
                    // Each level of the folder chain is created when missing, so Save below has a
                    // folder to write into.
                    if (!Directory.Exists(mvDataPath))
                    {
                        Directory.CreateDirectory(mvDataPath);
                    }
                    mvDataPath = Path.Combine(mvDataPath, "ZalriDor");
                    if (!Directory.Exists(mvDataPath))
                    {
                        Directory.CreateDirectory(mvDataPath);
                    }
                    mvDataPath = Path.Combine(mvDataPath, "MorphVOX");
                    if (!Directory.Exists(mvDataPath))
                    {
                        Directory.CreateDirectory(mvDataPath);
                    }

                    mvDataPath = Path.Combine(mvDataPath, "AddOns.xml");

                    if (File.Exists(mvDataPath))
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        // With a null XmlResolver, Load does not fetch external DTDs or entities
                        // that the file refers to.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.Load(mvDataPath);

                        XmlNode rootNode = xmlDoc.SelectSingleNode("AddOns");

                        // If the file has no AddOns root, nothing is added and the file is left as
                        // it is.
                        if (rootNode != null)
                        {
                            XmlNodeList modNodeList = rootNode.SelectNodes("AddOn");
                            bool foundMod = false;
                            foreach (XmlNode modNode in modNodeList)
                            {
                                XmlNode elementName = modNode.SelectSingleNode("Name");
                                XmlNode elementProductID = modNode.SelectSingleNode("ProductID");
                                XmlNode elementPCode = modNode.SelectSingleNode("PCode");

                                // An existing entry with the same PCode counts as already
                                // registered, whatever its other fields hold, so reinstalling adds
                                // no duplicate.
                                if (elementPCode.InnerText == pcode)
                                {
                                    foundMod = true;
                                    break;
                                }
                            }

                            if (!foundMod)
                            {
                                XmlNode newModNode = CreateNewVoiceModNode(xmlDoc, name, productID, pcode, assemblyPath);
                                rootNode.AppendChild(newModNode);
                                xmlDoc.Save(mvDataPath);
                            }
                        }
                    }
                    else
                    {
                        // The file is absent, so a new document is built with an AddOns root
                        // holding this one entry.
                        XmlDocument xmlDoc = new XmlDocument();
                        XmlNode rootNode = xmlDoc.CreateElement("AddOns");
                        XmlNode newModNode = CreateNewVoiceModNode(xmlDoc, name, productID, pcode, assemblyPath);
                        rootNode.AppendChild(newModNode);
                        xmlDoc.AppendChild(rootNode);
                        xmlDoc.Save(mvDataPath);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds an AddOn element containing Name, ProductID, PCode and an optional Assembly
        /// child. The nodes are created from xmlDoc because AppendChild only accepts nodes owned by
        /// the same document.
        /// </summary>
        private XmlNode CreateNewVoiceModNode(XmlDocument xmlDoc, string name, string productID, string pcode, string assemblyPath)
        {
            XmlNode newModNode = xmlDoc.CreateElement("AddOn");

            XmlNode elementName = xmlDoc.CreateElement("Name");
            elementName.InnerText = name;
            newModNode.AppendChild(elementName);

            XmlNode elementProductID = xmlDoc.CreateElement("ProductID");
            elementProductID.InnerText = productID;
            newModNode.AppendChild(elementProductID);

            XmlNode elementPCode = xmlDoc.CreateElement("PCode");
            elementPCode.InnerText = pcode;
            newModNode.AppendChild(elementPCode);

            // The Assembly element is left out when assemblyPath is null or empty.
            if (!String.IsNullOrEmpty(assemblyPath))
            {
                XmlNode elementAssembly = xmlDoc.CreateElement("Assembly");
                elementAssembly.InnerText = assemblyPath;
                newModNode.AppendChild(elementAssembly);
            }

            return newModNode;
        }


        /// <summary>
        /// base.Uninstall runs nested installers first; afterwards the add-on's entry is dropped
        /// from the shared list.
        /// </summary>
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);

            string productID = Context.Parameters["productID"];

            // The productID parameter is passed in as the value that is matched against each
            // entry's PCode.
            RemoveUninstallLink(productID);
        }

        /// <summary>
        /// Removes the first AddOn whose PCode text equals productID. The file is deleted when no
        /// entries remain, and every exception is swallowed so uninstall cannot fail here.
        /// </summary>
        private void RemoveUninstallLink(string productID)
        {
            string mvDataPath = string.Empty;

            try
            {
                mvDataPath += System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            }
            catch
            {
                try
                {
                    mvDataPath += System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                }
                catch
                {
                }
            }

            try
            {
                if (mvDataPath != string.Empty)
                {
                    // Builds the same folder chain as AddUninstallLink, creating any missing
                    // levels. If AddOns.xml does not exist, nothing else happens.
                    if (!Directory.Exists(mvDataPath))
                    {
                        Directory.CreateDirectory(mvDataPath);
                    }
                    mvDataPath = Path.Combine(mvDataPath, "ZalriDor");
                    if (!Directory.Exists(mvDataPath))
                    {
                        Directory.CreateDirectory(mvDataPath);
                    }
                    mvDataPath = Path.Combine(mvDataPath, "MorphVOX");
                    if (!Directory.Exists(mvDataPath))
                    {
                        Directory.CreateDirectory(mvDataPath);
                    }

                    mvDataPath = Path.Combine(mvDataPath, "AddOns.xml");

                    if (File.Exists(mvDataPath))
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.XmlResolver = null;
                        xmlDoc.Load(mvDataPath);

                        XmlNode rootNode = xmlDoc.SelectSingleNode("AddOns");
                        // cnt stays 0 when the root is missing, and the file is then deleted.
                        int cnt = 0;
                        if (rootNode != null)
                        {
                            XmlNodeList modNodeList = rootNode.SelectNodes("AddOn");
                            cnt = modNodeList.Count;
                            foreach (XmlNode modNode in modNodeList)
                            {
                                XmlNode elementName = modNode.SelectSingleNode("Name");
                                XmlNode elementPCode = modNode.SelectSingleNode("PCode");

                                // Only the first matching entry is removed, because the loop
                                // breaks straight after RemoveChild.
                                if (elementPCode.InnerText == productID)
                                {
                                    rootNode.RemoveChild(modNode);
                                    --cnt;
                                    break;
                                }
                            }
                        }

                        // Example: one entry that matches leaves cnt at 0 and the file is deleted.
                        // Two entries with no match leave cnt at 2 and the file is saved
                        // unchanged.
                        if (cnt > 0)
                        {
                            xmlDoc.Save(mvDataPath);
                        }
                        else
                        {
                            File.Delete(mvDataPath);
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
