/*
 * Keeps two equalizer preset lists plus a current preset set by callers. The built-in list is
 * deserialized from an embedded XML resource. The user list is loaded from and saved to an XML
 * file under the application data folder. Add and Remove touch only the user list, using Contains
 * to skip duplicates and absent items. The getters return the live ArrayLists, so edits made
 * through them are what SaveCustomPresets writes.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace ZalriDor.VoiceMorph
{
	public class EqualizerHelper
	{
		private EqualizerItem currentPreset;
		public EqualizerItem CurrentEQPreset
		{
			get
			{
				return currentPreset;
			}
			set
			{
				currentPreset = value;
			}
		}
		private EqualizerHolder customPresets = new EqualizerHolder();
		private EqualizerHolder standardPresets = new EqualizerHolder();
		public EqualizerHelper()
		{
		}
		public void AddEQPreset(EqualizerItem item)
		{
			if (!customPresets.Items.Contains(item))
			{
				customPresets.Items.Add(item);
			}
		}
		public void RemoveEQPreset(EqualizerItem item)
		{
			if (customPresets.Items.Contains(item))
			{
				customPresets.Items.Remove(item);
			}
		}
		public void ClearCustomList()
		{
			customPresets.Items.Clear();
		}
		public ArrayList GetCustomPresetList()
		{
			return customPresets.Items;
		}
		public ArrayList GetStandardPresetList()
		{
			return standardPresets.Items;
		}
		public void LoadStandardPresets()
		{
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			// If the resource is absent, the standard list keeps its previous contents, which are
			// empty on a new helper.
			Stream manifestResourceStream = entryAssembly.GetManifestResourceStream("ZalriDor.VoiceMorph.Resources.StandardEQSettings.xml");
			if (manifestResourceStream != null)
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(EqualizerHolder), new Type[]{
					typeof(EqualizerItem)
				});
				standardPresets = (xmlSerializer.Deserialize(manifestResourceStream) as EqualizerHolder);
				manifestResourceStream.Close();
			}
		}
		public void LoadCustomPresets()
		{
			string path = GetCustomPresetsPath();
			// The list is reset first, so a missing file leaves an empty list rather than stale
			// entries.
			customPresets = new EqualizerHolder();
			if (File.Exists(path))
			{
				using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
				{
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(EqualizerHolder), new Type[]{
						typeof(EqualizerItem)
					});
					customPresets = (xmlSerializer.Deserialize(stream) as EqualizerHolder);
					stream.Close();
				}
			}
		}
		public void SaveCustomPresets()
		{
			string path = GetCustomPresetsPath();
			// FileMode.Create truncates any existing file, so each save rewrites the whole user
			// list.
			using (Stream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(EqualizerHolder), new Type[]{
					typeof(EqualizerItem)
				});
				xmlSerializer.Serialize(stream, customPresets);
				stream.Flush();
				stream.Close();
			}
		}
		/// <summary>
		/// Creates both folder levels on demand so the file streams can open. Loading calls this
		/// too, so the folders exist even before the first save.
		/// </summary>
		private string GetCustomPresetsPath()
		{
			string folderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			string text = folderPath + "\\ZalriDor";
			if (!Directory.Exists(text))
			{
				Directory.CreateDirectory(text);
			}
			string text2 = text + "\\" + Application.ProductName;
			if (!Directory.Exists(text2))
			{
				Directory.CreateDirectory(text2);
			}
			return text2 + "\\CustomEQSettings.xml";
		}
	}
}
