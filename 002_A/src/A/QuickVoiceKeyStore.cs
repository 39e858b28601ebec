/*
 * Stores the per-voice quick-key settings in an XML file under the user's application data folder.
 * GetVoices lists the loaded presets as QuickKeyInfo entries and merges in the Active and Key
 * values saved in the file, matching by name. SaveVoices writes the whole list back to the file.
 * GetFilePath creates the folders as needed and, when the file is missing, copies it from an older
 * location. LoadVoices reads the file and deletes it if it cannot be deserialized.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Xml.Serialization;
using System.Xml;
using System.Windows.Forms;

namespace A
{
    public class QuickVoiceKeyStore
    {
        public QuickVoiceKeyStore()
        {
        }

        /// <summary>
        /// This method will return a list of the current voices to use when learning.
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static List<ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo> GetVoices(List<ZalriDor.VoiceMorph.PresetItem> items)
        {
            // With null items the result is an empty list, and the file is not read.
            List<ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo> ret = new List<ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo>();

            if (null != items)
            {
                foreach (ZalriDor.VoiceMorph.PresetItem item in items)
                {
                    // Only presets whose Loaded flag is set get an entry; each starts inactive
                    // with no key until the saved data says otherwise.
                    if (true == item.Loaded)
                    {
                        ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo i = new ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo();
                        i.Active = false;
                        i.Name = item.GetLocalizedName();
                        ret.Add(i);
                    }
                }

                // LoadVoices returns an empty list when there is no file or it cannot be read, so
                // every entry then keeps its defaults.
                ArrayList list = LoadVoices();
                foreach (ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo info in ret)
                {
                    foreach (ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo i2 in list)
                    {
                        // Names must match exactly, and the first saved entry with that name wins
                        // because of the break; for example, two saved entries named the same
                        // resolve to the earlier one.
                        if (i2.Name.CompareTo(info.Name) == 0)
                        {
                            info.Active = i2.Active;
                            info.Key = i2.Key;
                            break;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the path to where the items are stored.
        /// </summary>
        /// <returns></returns>
        public static string GetFilePath()
        {
            string directory;

            // Builds the application data folder path from CompanyName, then ProductName, creating
            // each folder if it is absent; repeat calls find them already there.
            string path = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), Application.CompanyName);

            if (false == Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            directory = Path.Combine(path, Application.ProductName);
            if (false == Directory.Exists(directory))
            {
                System.IO.Directory.CreateDirectory(directory);
            }

            string fileName = Path.Combine(directory, SJ.MY(32652));

            // A missing file is seeded from the older location only once, since later calls find
            // the file present.
            if (false == File.Exists(fileName))
            {
                string oldFileName = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + SJ.MY(7358) + Application.CompanyName + SJ.MY(32689), SJ.MY(32652));
                if (File.Exists(oldFileName))
                {
                    try
                    {
                        // A copy that fails is ignored, and callers then behave as if there were
                        // no saved file.
                        File.Copy(oldFileName, fileName);
                    }
                    catch
                    {
                    }
                }
            }

            return fileName;
        }

        /// <summary>
        /// This method will save the voice profiles.
        /// </summary>
        public static void SaveVoices(List<ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo> items)
        {
            string fileName = QuickVoiceKeyStore.GetFilePath();

            // The serializer is typed for an array, so the list is copied into one of the same
            // length.
            ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo[] voices = new ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo[items.Count];

            int i = 0;
            foreach (ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo item in items)
            {
                voices[i] = item;
                i++;
            }

            try
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo[]));
                // StreamWriter on a path replaces any existing file, so the saved file holds
                // exactly the given items.
                using (TextWriter writer = new StreamWriter(fileName))
                {
                    serializer.Serialize(writer, voices);
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (System.Exception ex)
            {
                // A write failure is shown to the user in a dialog rather than thrown, so callers
                // carry on normally.
                DialogResult ret = new ExceptionDialog(new System.Exception(SJ.MY(32708) + fileName + SJ.MY(32769), ex)) { HideCloseButton = true }.ShowDialog();
            }
        }

        private static ArrayList LoadVoices()
        {
            ArrayList list = new ArrayList();

            string fileName = QuickVoiceKeyStore.GetFilePath();

            if (File.Exists(fileName))
            {
                FileStream load = null;
                XmlReader reader = null;
                try
                {
                    System.Xml.Serialization.XmlSerializer serializer = new XmlSerializer(typeof(ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo[]));
                    load = new FileStream(fileName, FileMode.Open);
                    // DTD processing is prohibited and no resolver is set, so the file cannot pull
                    // in external content while it is read.
                    reader = new XmlTextReader(load) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo[] profiles = (ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo[])serializer.Deserialize(reader);

                    foreach (ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo info in profiles)
                    {
                        int index = list.Add(info);
                    }
                }
                catch (FileNotFoundException)
                {
                }
                catch (DirectoryNotFoundException)
                {
                }
                catch (System.Exception)
                {
                    // Both streams are closed before the delete, because the open FileStream would
                    // otherwise hold the file.
                    if (null != reader)
                        reader.Close();

                    if (null != load)
                        load.Close();

                    try
                    {
                        // Deleting an unreadable file lets the next load start clean with default
                        // settings.
                        File.Delete(fileName);
                    }
                    catch (System.Exception)
                    {
                    }
                }
                finally
                {
                    // Also runs on the success path, where the streams are still open.
                    if (null != reader)
                        reader.Close();

                    if (null != load)
                        load.Close();
                }
            }

            return list;
        }

    }
}
