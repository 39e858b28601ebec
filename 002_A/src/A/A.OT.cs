/*
 * Keeps quick-key mappings, an active flag and a key string per effect name, in an XML file under
 * the user's application data folder. GetKeyList builds one entry per loaded SoundEffect and
 * copies onto it the stored Active and Key values that GetKeyMap reads from the file, matching by
 * name. PutKeyMap writes a list back as a QuickKeyInfo array, the same type GetKeyMap
 * deserializes, so the two round-trip. Both file methods get the path from GetMapPath, which
 * creates the folders on each call and may first copy an older settings file into place.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.QuickFX;

namespace A
{
    /// manage persistence of mappings
    public class QuickKeyMapStore
    {
        // constructor
        public QuickKeyMapStore()
        {
        }

        /// <summary>
        /// Extract key structure from array
        /// </summary>
        /// <param name="qkiArray">the array to be extracted from</param>
        /// <returns>List<QuickKeyInfo> extracted structure</returns>
        public static List<QuickKeyInfo> GetKeyList(List<SoundEffect> qkiArray)
        {
            // Null input gives an empty list without reading the file.
            List<QuickKeyInfo> mhQuickFXQuickKeyInfoList = new List<QuickKeyInfo>();
            if (qkiArray != null)
            {
                // first copy or keys from the array
                ArrayList mhArrayMHList;

                foreach (SoundEffect mhWR in qkiArray)
                {
                    // Effects that are not loaded get no entry, so their stored mappings do not
                    // appear in the result.
                    if (mhWR.Loaded)
                    {
                        QuickKeyInfo mhQuickFXQuickKeyInfo = new QuickKeyInfo();
                        mhQuickFXQuickKeyInfo.Active = false;
                        mhQuickFXQuickKeyInfo.Name = mhWR.GetLocalizedName();

                        mhQuickFXQuickKeyInfoList.Add(mhQuickFXQuickKeyInfo);
                    }
                }

                // then copy map from persistence
                mhArrayMHList = GetKeyMap();

                // Names are matched with string.CompareTo, a culture-sensitive comparison, and the
                // first stored entry with an equal name wins; for example, stored entries ("Echo",
                // F1) and ("Echo", F2) give the loaded "Echo" entry the key F1. A name with no
                // stored match keeps Active false and the empty Key set by the QuickKeyInfo
                // constructor.
                foreach (QuickKeyInfo mhQuickFXQuickKeyInfo in mhQuickFXQuickKeyInfoList)
                {
                    foreach (QuickKeyInfo mhQuickFXQuickKeyInfoPersist in mhArrayMHList)
                    {
                        if (mhQuickFXQuickKeyInfoPersist.Name.CompareTo(mhQuickFXQuickKeyInfo.Name) == 0)
                        {
                            mhQuickFXQuickKeyInfo.Active = mhQuickFXQuickKeyInfoPersist.Active;
                            mhQuickFXQuickKeyInfo.Key = mhQuickFXQuickKeyInfoPersist.Key;
                            break;
                        }
                    }
                }
            }

            return mhQuickFXQuickKeyInfoList;
        }
        #region private methods

        /// <summary>
        /// Fetch path to mapping file.
        /// </summary>
        /// <returns>string - absolute path</returns>
        public static string GetMapPath()
        {
            // Builds the CompanyName folder under ApplicationData and then the ProductName folder
            // inside it, creating each level that is missing, so the returned file's folder exists
            // whenever this method returns.
            string strPathTemplate = System.IO.Path.Combine(
                Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                Application.CompanyName);

            if (!System.IO.Directory.Exists(strPathTemplate))
            {
                Directory.CreateDirectory(strPathTemplate);
            }

            string strPathTemplateSetting = System.IO.Path.Combine(strPathTemplate, Application.ProductName);

            if (!System.IO.Directory.Exists(strPathTemplateSetting))
            {
                Directory.CreateDirectory(strPathTemplateSetting);
            }

            // point at morph file
            string strVoiceMorphSetting = System.IO.Path.Combine(
                strPathTemplateSetting,
                SJ.MY(33417));

            // check to see if the file exists under base - if not and there was an earlier
            // version of this software then copy the settings file from that folder
            if (!System.IO.File.Exists(strVoiceMorphSetting))
            {
                // The older location is built by concatenating ApplicationData, CompanyName and
                // SJ.MY strings, then combined with another SJ.MY file name; this location is only
                // read, never created.
                string strVoiceMorphSettingOld = System.IO.Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) +
                    SJ.MY(7358) +
                    Application.CompanyName +
                    SJ.MY(32689),
                    SJ.MY(32652));

                if (System.IO.File.Exists(strVoiceMorphSettingOld))
                {
                    try
                    {
                        // File.Copy is called without overwrite, and any failure is swallowed; the
                        // new path is still returned, so GetKeyMap then finds no file and returns
                        // an empty list.
                        System.IO.File.Copy(strVoiceMorphSettingOld, strVoiceMorphSetting);
                    }
                    catch{}
                }
            }

            return strVoiceMorphSetting;
        }

        public static void PutKeyMap(List<QuickKeyInfo> mhQuickFXQuickKeyInfoList)
        {
            // GetMapPath can create folders and copy the older file here, just before that file is
            // overwritten below.
            string strVoiceMorphSetting = GetMapPath();

            // write it through with the old style
            QuickKeyInfo[] mhQuickKeyInfoArray = new QuickKeyInfo[mhQuickFXQuickKeyInfoList.Count];
            
            int iCount = 0;
            foreach (QuickKeyInfo mhQuickFXQuickKeyInfo in mhQuickFXQuickKeyInfoList)
            {
                mhQuickKeyInfoArray[iCount] = mhQuickFXQuickKeyInfo;
                iCount++;
            }

            try
            {
                System.Xml.Serialization.XmlSerializer mhXmlSerializer =
                    new System.Xml.Serialization.XmlSerializer(typeof(QuickKeyInfo[]));

                // StreamWriter(path) creates or truncates the file, so the previous mapping set is
                // replaced, not merged.
                using (TextWriter mhTextWriter = new StreamWriter(strVoiceMorphSetting))
                {
                    mhXmlSerializer.Serialize(mhTextWriter, mhQuickKeyInfoArray);
                    mhTextWriter.Flush();
                    mhTextWriter.Close();
                }
            }
            catch (Exception mhException)
            {
                // Failures in creating the serializer, opening the file or writing it are reported
                // in a modal ExceptionDialog that wraps the original exception with the path; the
                // method then returns normally.
                DialogResult mhDialogResultMHUT = new ExceptionDialog(
                    new Exception(
                    SJ.MY(33444) +
                    strVoiceMorphSetting +
                    SJ.MY(32769),
                    mhException)) { HideCloseButton = true }.ShowDialog();
            }
        }

        private static ArrayList GetKeyMap()
        {
            // The result is an untyped ArrayList of QuickKeyInfo, and it is empty when the file is
            // missing or cannot be read.
            ArrayList mhArrayList = new ArrayList();
            string strVoiceMorphSetting = GetMapPath();

            if (System.IO.File.Exists(strVoiceMorphSetting))
            {
                FileStream mhFileStream = null;
                XmlReader mhXmlReader = null;
                try
                {
                    XmlSerializer mhXmlSerializer = new XmlSerializer(typeof(QuickKeyInfo[]));
                    mhFileStream = new FileStream(strVoiceMorphSetting, FileMode.Open);
                    // DtdProcessing.Prohibit makes a file that contains a DTD fail with an
                    // XmlException, which reaches the general catch below and deletes the file.
                    mhXmlReader = new XmlTextReader(mhFileStream) { DtdProcessing = DtdProcessing.Prohibit };

                    foreach (QuickKeyInfo mhQuickFXQuickKeyInfo in (QuickKeyInfo[])mhXmlSerializer.Deserialize(mhXmlReader))
                    {
                        int iIndex = mhArrayList.Add(mhQuickFXQuickKeyInfo);
                    }
                }
                catch (System.IO.FileNotFoundException)
                {
                }
                catch (System.IO.DirectoryNotFoundException)
                {
                }
                catch (Exception)
                {
                    // if something goes wrong, toss the file to allow
                    // for a clean new start 
                    if (mhXmlReader != null)
                    {
                        // The reader and stream are closed before File.Delete, because an open
                        // FileStream keeps the file in use and the delete would fail.
                        mhXmlReader.Close();
                    }
                    if (mhFileStream != null)
                    {
                        mhFileStream.Close();
                    }
                    try
                    {
                        // Once a file that failed to read is deleted, the next GetKeyList starts
                        // with every entry inactive and unbound; if the delete fails, the error is
                        // ignored and the file is read again next time.
                        System.IO.File.Delete(strVoiceMorphSetting);
                    }
                    catch (Exception){}
                }
                finally
                {
                    if (mhXmlReader != null)
                    {
                        mhXmlReader.Close();
                    }
                    if (mhFileStream != null)
                    {
                        mhFileStream.Close();
                    }
                }
            }

            return mhArrayList;
        }
        #endregion
    }
}
