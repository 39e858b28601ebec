/*
 * Keeps two preset lists, user-defined and built-in defaults, each wrapped in an EqualizerHolder,
 * plus a current-preset slot. Defaults come from an XML manifest resource in the assembly. User
 * items are read from and written to one XML file under the application-data folder, whose
 * directories GetUserFilePath creates on demand. GetUserItems and GetDefaultItems return the live
 * ArrayLists, so callers that edit them change the store directly, and a later SaveUserItems
 * writes those edits.
 */
using System;
using System.Reflection;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml.Serialization;
using ZalriDor.VoiceMorph;
using A;

namespace A
{
	/// <summary>
	/// Summary description for EqualizerHelper.
	/// </summary>
	public class EqualizerPresetStore
	{
    private ZalriDor.VoiceMorph.EqualizerHolder _userEqualizerItems = new ZalriDor.VoiceMorph.EqualizerHolder();
    private ZalriDor.VoiceMorph.EqualizerHolder _defaultEqualizerItems = new ZalriDor.VoiceMorph.EqualizerHolder();

    public EqualizerPresetStore()
		{
		}

    EqualizerItem _currentEQ;
    public EqualizerItem CurrentEqualizer
    {
      get { return _currentEQ; }
      set { _currentEQ = value; }
    }

    /// <summary>
    /// Contains uses Equals, which EqualizerItem does not override, so duplicates are detected by
    /// reference: two separate items with the same name are both kept.
    /// </summary>
    public void AddUserItem(EqualizerItem iItem)
    {
      if (_userEqualizerItems.Items.Contains(iItem) == false) {
        _userEqualizerItems.Items.Add(iItem);
      }
    }

    public void RemoveUserItem(EqualizerItem iItem)
    {
      if (_userEqualizerItems.Items.Contains(iItem))
        _userEqualizerItems.Items.Remove(iItem);
    }

		public void ClearUserItems()
		{
			_userEqualizerItems.Items.Clear();
		}

		public ArrayList GetUserItems() {
			return _userEqualizerItems.Items; 
		}
		
    public ArrayList GetDefaultItems() { 
      return _defaultEqualizerItems.Items; 
    }

    public void LoadDefaultItems()
    {
      // If the resource is missing, the previous default list stays in place; on a new store that
      // list is empty.
      Stream stream = typeof(EqualizerPresetStore).Assembly.GetManifestResourceStream("XXIV.EQ.xml");
      if (stream != null)
      {
        // EqualizerItem is passed as an extra type because EQItems is an untyped ArrayList, and
        // XmlSerializer must know which element types it may hold.
        System.Type[] types = new System.Type[1];
        types[0] = typeof(ZalriDor.VoiceMorph.EqualizerItem);
        XmlSerializer serializer = new XmlSerializer(typeof(ZalriDor.VoiceMorph.EqualizerHolder), types);
        _defaultEqualizerItems = serializer.Deserialize(stream) as ZalriDor.VoiceMorph.EqualizerHolder;
        stream.Close();
      }
    }

    public void LoadUserItems()
    {
      string filename = GetUserFilePath();
      // The list is reset before the file check, so a missing file yields an empty user list
      // rather than keeping earlier items.
      _userEqualizerItems = new ZalriDor.VoiceMorph.EqualizerHolder();
      if (File.Exists(filename))
      {
        using (Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
        {
          System.Type[] types = new System.Type[1];
          types[0] = typeof(ZalriDor.VoiceMorph.EqualizerItem);
          XmlSerializer serializer = new XmlSerializer(typeof(ZalriDor.VoiceMorph.EqualizerHolder), types);
          _userEqualizerItems = serializer.Deserialize(stream) as ZalriDor.VoiceMorph.EqualizerHolder;
        }
      }
    }

		public void SaveUserItems() 
		{
			// FileMode.Create truncates an existing file, so the file ends up holding only the
			// current user list.
			Stream stream = new FileStream(GetUserFilePath(), FileMode.Create, FileAccess.Write);
      try
      {
        System.Type[] types = new System.Type[1];
        types[0] = typeof(ZalriDor.VoiceMorph.EqualizerItem);
        XmlSerializer ser = new XmlSerializer(typeof(ZalriDor.VoiceMorph.EqualizerHolder), types);
        ser.Serialize(stream, _userEqualizerItems);
        stream.Flush();
      }
      finally
      {
        if (stream != null)
          stream.Dispose();
      }
		}

    private string GetUserFilePath()
    {
      // Builds the path from the application-data folder, a fixed company folder and
      // Application.ProductName, creating either folder if absent, so even a load creates them.
      string userPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\ZalriDor\";
      if (Directory.Exists(userPath) == false)
      {
        Directory.CreateDirectory(userPath);
      }
      string userFilePath = userPath + Path.DirectorySeparatorChar + Application.ProductName;
      if (Directory.Exists(userFilePath) == false)
      {
        Directory.CreateDirectory(userFilePath);
      }
      return userFilePath + @"\MorPHoXEQ.dat";
    }
  }
}
