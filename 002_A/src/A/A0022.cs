using System;
using SBS;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO.Compression;
using System.Xml.Serialization;

// This file contains parts of the program that specifically relate to sample packs and preset packs.  
namespace A
{
  // This class allows all of the packs that have been subscribed to or have been downloaded
  // to be managed.  It allows packs to be added to the user's pool, and removed.
  // Only packs whose ids have been added via ToggleSubscription() are active. 
  public class PackManager
  {
    /// <summary>
    /// Created when the type is first used; every caller shares this one list of subscribed ids.
    /// </summary>
    private static PackManager instance = new PackManager();  // singleton

    private static string subscriptionFileName = StringTable.Get(3099);
    // This is a list of id's for packs that the user has subscribed to.
    private List<Guid> packIds = new List<Guid>();
		
    private PackManager()
    {
    }

    /// <summary>
    /// An empty static constructor keeps the class from being marked beforefieldinit, so the
    /// instance above is created on first access to the type and not at some earlier point.
    /// </summary>
    static PackManager()
    {
    }

    // this is a list of all of the GUIDs associated with packs that have been downloaded and are currently subscribed to and available.
    public System.Collections.Generic.List<System.Guid> PackIds
    {
      get {
        // This hands out the live list, not a copy. Changes made through it reach disk only on the
        // next Save().
        return packIds;
      }
    }

    // static accessor to get the singleton
    public static PackManager Instance
    {
      get { return instance; }
    }

    // This function will determine the location of where we will be storing all of the files that are downloaded / updated / removed.
    // The folder is created below the user's application data folder.
    public string GetDataFolder()
    {
      // The result is the application data folder, then CompanyName, then ProductName. Both levels
      // are created if missing, so callers can write into the returned path at once.
      string str = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), Application.CompanyName );
      if ( !Directory.Exists( str ) ) {
        DirectoryInfo directoryInfo = Directory.CreateDirectory( str );
      }
      string str1 = Path.Combine( str, Application.ProductName );
      if ( !Directory.Exists( str1 ) ) {
        DirectoryInfo directoryInfo1 = Directory.CreateDirectory( str1 );
      }

      return str1;
    }

    // This function will return true if the Guid id is in our list of downloaded packs that correlates
    // with subscribed packs on the server. 
    public bool IsSubscribed(Guid id)
    {
      bool result = false;
      if ( packIds.Contains( id ) ) {
        result = true;
      }
      return result;
    }

    // This function either subscribes or unsubscribes from a given pack.  
    // true -> user is now subscribed
    // false -> user was unsubscribed from
    public bool ToggleSubscription(Guid id)
    {
      bool result = false;
      if ( IsSubscribed( id ) ) {
        // We are being unsubscribed
        RemovePack( id ); // "remove" from pool
        result = false;
      }
      else {
        // We are a new user, make sure we update our local files
        AddPack( id ); // "add" to pool
        result = true;
      }
      // Written at once whichever way the toggle went, so the file on disk follows every change
      // made here.
      Save();
      return result;
    }

    // Add a package to the pool
    public bool AddPack(Guid id)
    {
      bool result = false;
      // Adding an id that is already present changes nothing and returns false.
      if ( !packIds.Contains( id ) ) {
        packIds.Add( id );
        result = true; // added
      }
      return result;
    }

    // Remove a package from the pool 
    public bool RemovePack(Guid id)
    {
      bool result = false;
      // Returns false when the id is not in the list.
      if ( packIds.Contains( id ) ) {
        packIds.Remove( id );
        result = true; // removed
      }
      return result;
    }

    // Return the full path to our locally stored file of packs that the user has subscribed to.
    // Called by Save() (which writes to it) and Load() (which reads it in).
    public string GetSubscriptionFilePath() {
      return Path.Combine( GetDataFolder(), subscriptionFileName );
    }

    // Write the local file to disk that transalates what packs a user is subscribed to.
    // Must call prior to shutdown to save off whatever changes have been made!
    public void Save() {
      // The false argument overwrites the file rather than appending. Each id goes on its own line
      // in Guid.ToString() form, which Load() parses back, and an empty list leaves an empty file.
      System.IO.TextWriter tw = new System.IO.StreamWriter(GetSubscriptionFilePath(), false);
      try {
        foreach (Guid uuid in packIds)
        {
          tw.WriteLine(uuid);
        }

        tw.Flush();
      }
      finally {
        if ( tw != null ) {
          tw.Dispose();
        }
      }
    }

    public void Load() {
      // Cleared first, so a missing file leaves no subscriptions rather than keeping the ones
      // already in memory.
      packIds.Clear();

      string strTips = GetSubscriptionFilePath();
      if ( File.Exists( strTips ) )
      {
        using ( System.IO.TextReader tr = new System.IO.StreamReader( strTips ) ) 
        {

          // Each line is a GUID of a pack
          string line = tr.ReadLine();
          // A line that fails to parse is skipped and reading goes on, so one bad line does not
          // lose the ids after it.
          while (line != null)
          {
            try
            {
              Guid tip = new Guid(line);
              packIds.Add(tip);
            } 
            catch
            {
              // Found a line with bad characters (maybe the file has \r\n so a blank file has "\r" inside)
              // Just ignore these bogus lines
            }
            line = tr.ReadLine();
          }
        } 
      }       
    }
  }

  // This class plays sounds - soundboards, previews, auditioning, it's all done 
  // through this class.  Only one sound is played at any one time.
  public class SoundManager
  {
    private SN speaker;
    /// <summary>
    /// The test is strictly greater than, so a file of exactly 100,000 bytes is still kept in
    /// memory.
    /// </summary>
    private const long MinTempFileSize = (long)(100 * 1000); // 100(k) is the size above which an audio file is streamed from a temp file
    /// <summary>
    /// Keyed by the Guid passed to Load(). Hashtable.Add throws on a key that is already present,
    /// so every add in Load() sits behind the IsLoaded() check.
    /// </summary>
    private System.Collections.Hashtable cache = new System.Collections.Hashtable();
    private System.Windows.Forms.Control ownerControl;
    private static SoundManager instance = new SoundManager();

    public System.Windows.Forms.Control OwnerControl
    {
      set { ownerControl = value; }
    }

    private SoundManager()
    {
    }

    static SoundManager()
    {
    }

    public static SoundManager Instance 
    {
      get { return instance; }
    }

    // The single speaker in this application
    public SN Speaker
    {
      set { speaker = value; }
      get { return speaker; }
    }

    /// <summary>
    /// Works on 16-bit little-endian samples two bytes at a time, so the buffer must hold whole
    /// samples. Out-of-range results are clamped one short of the limits: 20000 * 2.0 = 40000 gives
    /// 32766, and -20000 * 2.0 gives -32767. In-range results are truncated toward zero: 1001 * 0.5
    /// = 500.5 gives 500. Zero samples are skipped because scaling leaves them zero.
    /// </summary>
    private void ScaleVolume(byte[] buffer, double scale)
    {
      // Always scale
      if ( scale != 1.0 ) {
        for ( int i = 0; i < buffer.Length; i = i + 2 ) {
          Int16 ms = System.BitConverter.ToInt16( buffer, i );
          if ( ms != 0 ) {
            double dNewVal = (double)ms * scale;
            if ( ms > 0 && dNewVal > (double)Int16.MaxValue ) {
              ms = System.Int16.MaxValue-1;
            }
            else if ( ms < 0 && dNewVal < (double)Int16.MinValue ) {
              ms = System.Int16.MinValue+1;
            }
            else {
              ms = (Int16)dNewVal;
            }
            byte[] newVal = System.BitConverter.GetBytes( ms );
            buffer[i] = newVal[0];
            buffer[i + 1] = newVal[1];
          }
        }
      }
    }

    /// <summary>
    /// Load wavefile into memory.  This stores all sorts of previews / soundboards so can't afford to store these
    /// as WAV files because user might have 120 packs.  120 packs * 12 wav files per pack = lots of memory. 
    /// Instead we decode the wav file and only store the PCM, which means a user can have many more packs before
    /// problem comes about.  We don't do this for any streaming / long audio however,
    /// in that case we always write to a temp file and stream back in. 
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    /// <param name="loader"></param>
    /// <param name="maxSeconds"></param>
    public void Load(Guid id, string name, SMN loader, float maxSeconds=-1)
    {
      // An id that is already cached is not reloaded, even if name, loader or maxSeconds differ
      // from the first call.
      if ( IsLoaded( id ) == false ) {
        bool fIsTempFile = false;
        long lSize = 0;

        // First examine the file size, even if the file is in memory. If it's 100k write it out to a temp file
        // and then let the next section below stream it.   
        // Otherwise buffer (if neccessary because file is compressed), and place in memory as a byte array.
        Stream streamToUse = null;
        // Any exception ends the load with nothing cached. Callers learn of it only through
        // IsLoaded().
        try { // No exceptions, failure means folder did not download.   
          // the source is inside our database and we must access our flat file db to get the data
          // each entry consists of the pack id, the bank within the pack id
          if ( loader != null ) {

            // The loader fills lSize through the ref argument; only sizes above MinTempFileSize
            // are written to a temp file.
            Stream stream = loader.UN( name, ref lSize );
            if ( stream != null ) { // audio file exists, stream it as is not a compressed file
              if ( lSize > (long)MinTempFileSize ) {
                // GetTempFileName creates the file at once, which is why the failure branch
                // deletes it.
                string strTempFile = Path.GetTempFileName();
                if ( SD.UN( strTempFile, stream, 1.0f, 16, 2, 44100 ) ) {
                  IJ ent = new IJ( id, strTempFile );
                  cache.Add( id, ent );
                  TrimCache();
                  fIsTempFile = true;
                }
                else {
                  try {
                    File.Delete( strTempFile );
                  }
                  catch { }
                }
              }
              // The stream is closed either way. When no temp file was made, the data is fetched
              // again below through the MemoryStream overload.
              stream.Close();
            }

            // Otherwise, decode it and hold it in memory thus saving us file IO hits and memory is plentyful.
            if ( fIsTempFile == false ) {
              // IMPORTANT: this should be a memory stream and it MUST be a MemoryStream (not a Stream)
              // Next part of logic checks "if ( stream != null )" 
              MemoryStream mstream = loader.UN( name );
              if ( mstream != null ) {
                // Relevant only for audio that is downloaded....
                // If compressed, unpackage it and store this.  Otherwise we will not buffer it.
                if ( SD.UN( mstream ) == true ) {
                  streamToUse = SD.NN( (Stream)mstream, 1.0f, 16, 2, 44100 );
                  if ( streamToUse != null ) {
                    long pos = streamToUse.Seek( 0, SeekOrigin.Begin );
                    byte[] vals = new byte[streamToUse.Length];
                    streamToUse.Read( vals, 0, (int)streamToUse.Length );

                    IJ ent = new IJ( id, name, vals, (int)streamToUse.Length );
                    cache.Add( id, ent );
                    streamToUse.Close();
                    // Clearing streamToUse keeps the shared block at the end from adding the same
                    // id a second time, which Hashtable.Add would reject.
                    streamToUse = null;
                    TrimCache();
                  }
                }
                else {
                  streamToUse = mstream;
                }
              }
            }
          }
          else { // from local file
            if ( SD.UN( name)==true )
            {
              streamToUse = SD.UN( name, 1.0, 16, 2, 44100 );
              if ( streamToUse != null ) {
                long pos = streamToUse.Seek( 0, SeekOrigin.Begin );
                byte[] vals = new byte[streamToUse.Length];
                streamToUse.Read( vals, 0, (int)streamToUse.Length );

                IJ ent = new IJ( id, name, vals, (int)streamToUse.Length );
                cache.Add( id, ent );
                streamToUse.Close();
                streamToUse = null;
                TrimCache();
              }
            }
            else {
              // IMPORTANT: small sounds MUST be buffered
              FileInfo info = new FileInfo( name );
              // Here the size is the file's length on disk. Only this branch passes maxSeconds on
              // to the converter.
              if ( info.Length > (long)MinTempFileSize ) 
              {
                string strTempFile = Path.GetTempFileName();
                WV fileConverter = new WV();
                if ( fileConverter.UN( null, name, strTempFile, 1.0f, 16, 2, 44100, maxSeconds ) ) {
                  IJ ent = new IJ( id, strTempFile );
                  cache.Add( id, ent );
                  TrimCache();
                  fIsTempFile = true;
                }
                else {
                  try {
                    File.Delete( strTempFile );
                  }
                  catch { }
                }
              }
              else 
              {
                WV fileConverter = new WV();
                MemoryStream msValue;
                if ( fileConverter.UN( null, name, out msValue)==true)
                {
                  streamToUse = msValue;
                  streamToUse.Seek(0, System.IO.SeekOrigin.Begin);
                }
              }
            }
          }
          // Reached only by data not yet cached: a small loader stream that SD.UN(mstream) did not
          // take, or a small local file. ExtractWaveData keeps just the audio section, or the
          // whole array if it is not RIFF.
          if ( streamToUse != null ) {
            byte[] vals = new byte[streamToUse.Length];
            int lSize2 = (int)streamToUse.Length;
            int lBytesRead = streamToUse.Read( vals, 0, lSize2 );
            streamToUse.Close();

            vals = SoundManager.ExtractWaveData( vals );

            IJ ent = new IJ( id, name, vals, lSize2 );
            cache.Add( id, ent );
            TrimCache();
          }
        }
        catch {
        }
      }
    }

    // Keep the cache at no more than 10 entries, remove the smallest one
    private void TrimCache() {
      // Runs after every add, so the count never exceeds 11 and is cut back to 10. The entry
      // removed can be the one just added, in which case the caller's IsLoaded() check fails and
      // nothing plays.
      if ( cache.Count > 10 ) {
        IJ entSmallest = null;

        IDictionaryEnumerator enu = cache.GetEnumerator();
        while ( enu.MoveNext() ) {
          IJ ent = enu.Value as IJ;
          if ( entSmallest == null ) {
            entSmallest = ent;
            continue;
          }
          else if ( ent.UN < entSmallest.UN ) {
            entSmallest = ent;
          }
        }
        if ( entSmallest != null ) {
          cache.Remove( entSmallest.UN ); // remove smallest file
        }
      }
    }

    private bool IsLoaded(Guid id)
    {
      return cache.ContainsKey( id );
    }

    // Delete hashtable
    public void Clear() {
      // After this, every id is loaded again on its next play.
      cache.Clear();
    }

    public void Play(Guid id, string name, SMN loader)
    {
      // A volume of 1.0 is passed through unchanged.
      Play( id, name, loader, 1.0 );
    }

    // Note - just because the objects are different doesnt mean
    // we should make new stream, right now they are just copies of
    // the same stream and so there can only be one
    public void Play(Guid id, string name, SMN loader, double volume)
    {
      // A maxSeconds of -1 means no limit, because Play only trims when maxSeconds > 0.
      Play( id, name, loader, volume, -1 );
    }
  

    // Play a wafefile that is contained in the wavefile database.  
    public void Play(Guid id, string name, SMN loader, double volume, float maxSeconds)
    {
      // Load does nothing for a cached id, so repeat plays come straight from the cache.
      Load( id, name, loader, maxSeconds );
      if ( IsLoaded( id ) == true ) {
        IJ ent = cache[id] as IJ;
        byte[] buf = null;
        // The limit is maxSeconds * 44100 * 4 bytes, capped at the buffer length. For example, 0.5
        // gives 88200 bytes. The copy leaves the cached buffer untouched. If the entry has no
        // buffer, buf stays null and the else-if branch below decides.
        if ( maxSeconds > 0 ) {
          int total = (int)(maxSeconds * 44100 * 4);
          if ( ent.UN != null ) {
            total = (int)System.Math.Min( (long)total, (long)ent.UN.Length );
            buf = new byte[total];
            System.Array.Copy( ent.UN, buf, total );
          }
        }
        else {
          buf = ent.UN;
        }
        if ( buf != null ) {
          if ( MJ.UN.AN == true ) {
            speaker.UN( MJ.UN.EN, buf, volume, MJ.UN.EN );
          }
          else {
            speaker.UN( ownerControl, MJ.UN.UN, buf, volume );
          }
        }
        else if ( ent.UN ) {
          if ( MJ.UN.AN == true ) {
            speaker.NN( ent.NN, MJ.UN.EN, false, volume, MJ.UN.EN );
          }
          else {
            speaker.UN( ownerControl, MJ.UN.UN, ent.NN, false, volume );
          }
        }
      }
    }

    // This method causes two sounds to seqence - a soundboard sound, then if release is on a short sound
    // is sequence.  
    public void PlayWithRelease(Guid id, string name, SMN loader, Guid releaseId, string releaseName, double volume)
    {
      // Loaded without a time limit.
      Load( id, name, loader );
      if ( IsLoaded( id ) == true ) {
        IJ ent = cache[id] as IJ;

        // STREAM FIRST, RELEASE SECOND
        if ( ent.UN ) {
          if ( MJ.UN.AN == true ) {
            speaker.UN( ent.NN, MJ.UN.EN, volume, MJ.UN.EN );
          }
          else {
            speaker.UN( ent.NN, ownerControl, MJ.UN.UN, volume );
          }
        }
        else {
          // A null loader sends Load down its local-file branch, so releaseName is used as a file
          // path.
          Load( releaseId, releaseName, null );
          if ( IsLoaded( releaseId ) == true ) {
            IJ ent2 = cache[releaseId] as IJ;
            if ( ent2.UN ) {
              if ( MJ.UN.AN == true ) {
                speaker.UN( MJ.UN.EN, ent.UN, volume, MJ.UN.EN );
              }
              else {
                speaker.UN( ownerControl, MJ.UN.UN, ent.UN, volume );
              }
            }
            else {
              // Combine buffers together
              byte[] buf = new byte[ent2.UN.Length + ent.UN.Length];
              // The combined length is the sum of both. ent's bytes start at offset 0 and ent2's
              // bytes follow at ent.UN.Length.
              ent.UN.CopyTo( buf, 0 );
              ent2.UN.CopyTo( buf, ent.UN.Length );

              if ( MJ.UN.AN == true ) {
                speaker.UN( MJ.UN.EN, buf, volume, MJ.UN.EN );
              }
              else {
                speaker.UN( ownerControl, MJ.UN.UN, buf, volume );
              }
            }
          }
        }
      }
    }

    // Play a sound on the given speaker (drumkit never played more than 1 or at the most 2 sounds at any time)
    public void PlayOn(SN player, AT item, double volume, CN target)
    {
      // The same call Resume() makes on the shared speaker, made here on the given player even
      // when item is null.
      player.ZN();
      if ( item != null ) {
        // A disk loader is built only when the item is not cached, so a cached item plays without
        // touching disk.
        if ( IsLoaded( item.UN ) == false ) {
          SMN diskLoader = WT.UN( item.MN );
          Load( item.UN, item.CN, diskLoader );
        }
        if ( IsLoaded( item.UN ) == true ) {
          IJ ent = cache[item.UN] as IJ;

          // STREAM FIRST, RELEASE SECOND
          if ( ent.UN ) {
            player.UN( ent.NN, MJ.UN.UN, 0, target );
          }
          else {
            // The same call Pause() makes, issued before a buffered play.
            player.TN();
            player.UN( ent.UN, false, MJ.UN.UN, target );
          }
        }
      }
    }

    // Only plays one sound at a time (Sound Editor)
    public void PlayFile(string path)
    {
      if ( MJ.UN.AN == true ) {
        speaker.NN( MJ.UN.EN, path, MJ.UN.UN, MJ.UN.EN );
      }
      else {
        speaker.NN( speaker.NN(false), path, MJ.UN.UN, false ); 
      }
    }

#region Volume and wave format helpers

        /// <summary>
        /// Volume adjust all sounds in this application 
        /// </summary>
        /// <param name="volume"></param>
        public void SetVolume(double volume)
        {
            speaker.UN(volume);
        }

        /// <summary>
        /// Pause all sounds in this application
        /// </summary>
        public void Pause()
        {
            speaker.TN();
        }

        public void Suspend()
        {
            speaker.KN();
        }

        /// <summary>
        /// After Suspend() call this to resume.
        /// </summary>
        public void Resume()
        {
            speaker.ZN();
        }

        /// <summary>
        /// Given an chunk of memory, examine it to make sure it is in RIFF format,
        /// then read the number of channels at byte 22, the sample rate at byte 24 
        /// and the bits per sample at byte 34.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="sampleRate">Sample rate of the file</param>
        /// <param name="bitsPerSample">Bits per sample of the file</param>
        /// <param name="channels">Audio channels of the file</param>
        /// <returns>true if the buffer is in RIFF format</returns>
        public static bool ReadWaveFormat(byte[] data, ref int sampleRate, ref int bitsPerSample, ref int channels)
        {
            bool fValid = false;
            // Only the four-byte tag is checked. An array shorter than 4 bytes throws here, and
            // one too short for offset 34 throws from the reader. When false is returned, the ref
            // arguments are left as they were.
            if (82 == data[0] && 73 == data[1] && 70 == data[2] && 70 == data[3])
            {
                System.IO.MemoryStream memoryStream = new MemoryStream(data);
                System.IO.BinaryReader br = new System.IO.BinaryReader(memoryStream);
                memoryStream.Position = 22;
                channels = br.ReadInt16();
                memoryStream.Position = 24;
                sampleRate = br.ReadInt32();
                memoryStream.Position = 34;
                bitsPerSample = br.ReadInt16();
                fValid = true;
            }
            return fValid;
        }

        /// <summary>
        /// After reading the WAV file into memory, we call this method to parse the memory and look for 
        /// the data tag, so we know where the actual audio starts and how long it is.
        /// </summary>
        /// <param name="data">The byte array that contains a RIFF format WAV file</param>
        /// <returns>The audio section of the byte array passed in, or the array itself if it is not RIFF</returns>
        public static byte[] ExtractWaveData(byte[] data)
        {
            // Non-RIFF input is returned as the same array, not a copy.
            byte[] newBuf = data;
            // At least show signs of being RIFF
            if (82 == data[0] && 73 == data[1] && 70 == data[2] && 70 == data[3])
            {
                // We have a valid RIFF file.
                int nIndex = 0;
                System.Collections.ArrayList list = new System.Collections.ArrayList();
                list.AddRange(data);

                // This parsing code will ONLY WORK with uncompressed PCM files (ie. no mp3 ACM compression) 
                bool fFound = false;
                // Scans one byte at a time from offset 0. If the tag never appears, indexing past
                // the end of the list throws.
                while (!fFound)
                {
                    // Keep parsing the buffer until we find the "data" chunk
                    if ((byte)list[nIndex] == 100)
                    {
                        byte data2 = (byte)list[nIndex + 1];
                        byte data3 = (byte)list[nIndex + 2];
                        byte data4 = (byte)list[nIndex + 3];
                        if (data2 == 97 && data3 == 116 && data4 == 97)
                        {
                            fFound = true;
                            break;
                        }
                    }

                    nIndex++;
                }

                // Skip the "data" tag
                nIndex += 4;

                // Next 4 bytes are the data length
                byte value1 = (byte)list[nIndex++];
                byte value2 = (byte)list[nIndex++];
                byte value3 = (byte)list[nIndex++];
                byte value4 = (byte)list[nIndex++];
                uint value = (uint)value1;
                uint value6 = (uint)value2;
                uint value7 = (uint)value3;
                // Little-endian: the bytes 0x10 0x27 0x00 0x00 give 0x2710 = 10000.
                uint lAudioLength = ((uint)value4 << 24) + (value7 << 16) + (value6 << 8) + value;

                // Copy data into a byte array and return it
                newBuf = (byte[])list.GetRange(nIndex, (int)lAudioLength).ToArray(typeof(byte));
            }
            return newBuf;
        }

        /// <summary>
        /// Create a header that precedes PCM audio so we can play it using the Wavout API
        /// </summary>
        /// <param name="dataLength"></param>
        /// <param name="sampleRate"></param>
        /// <param name="channels"></param>
        /// <param name="bitsPerSample"></param>
        /// <returns></returns>
        public byte[] CreateWaveHeader(int dataLength, int sampleRate, short channels, short bitsPerSample)
        {
            byte[] buf;
            // The outer length field counts everything after itself, which is the 44-byte header
            // less its first 8 bytes. For example, dataLength 1000 gives 1036.
            int lFileLength = dataLength + 36; // header is 36 bytes 

            bool IsFloat = false;

            Stream output = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(output);

            // ---------------- Write header ------------------

            // Header "chunk"
            bw.Write(System.Text.Encoding.ASCII.GetBytes(StringTable.Get(3126)), 0, 4);
            bw.Write(lFileLength);

            // Write RIFF format
            bw.Write(System.Text.Encoding.ASCII.GetBytes(StringTable.Get(3135)), 0, 4);

            // Write subchunk - describes 'data' subchunk
            bw.Write(System.Text.Encoding.ASCII.GetBytes(StringTable.Get(3144)), 0, 4);
            // 16 is the byte count of the format fields that follow: 2 + 2 + 4 + 4 + 2 + 2.
            bw.Write(System.BitConverter.GetBytes(16), 0, 4);
            bw.Write(System.BitConverter.GetBytes((ushort)(IsFloat ? 3 : 1)), 0, 2); // compression code is always 1
            bw.Write(System.BitConverter.GetBytes(channels), 0, 2); // # of channels
            bw.Write(System.BitConverter.GetBytes(sampleRate), 0, 4); // sample rate
            // bitsPerSample / 8 is integer division. For example, 44100 * 2 * 2 = 176400.
            bw.Write(System.BitConverter.GetBytes((int)(sampleRate * channels * (bitsPerSample / 8))), 0, 4); // byte rate
            bw.Write(System.BitConverter.GetBytes((ushort)(channels * (bitsPerSample / 8))), 0, 2);
            bw.Write(System.BitConverter.GetBytes(bitsPerSample), 0, 2); // bits / sample

            // Write subchunk - data length
            bw.Write(System.Text.Encoding.ASCII.GetBytes(StringTable.Get(3153)), 0, 4);
            bw.Write(System.BitConverter.GetBytes(dataLength), 0, 4); // size of the data
            bw.Flush();
            output.Flush();

            // Each tag write takes exactly 4 bytes, so the total is 12 + 24 + 8 = 44 bytes. A
            // table string shorter than 4 characters makes Write throw.
            buf = new byte[output.Length];
            long pos = output.Seek(0, System.IO.SeekOrigin.Begin);
            output.Read(buf, 0, buf.Length);

            bw.Close();
            output.Close();

            // buf should be 44 bytes 
            return buf;
        }
        #endregion
    }
}
