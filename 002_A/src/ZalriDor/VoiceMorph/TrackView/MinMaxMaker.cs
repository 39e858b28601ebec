/*
 * Computes, per vector, the minimum and maximum of 16-bit samples read from a raw file, caches
 * them per channel and returns them as XML. AddKey registers a file for a key, GetNecessaryMinMaxs
 * fills the cache for a range of vectors and serializes it, and Clear empties the cache. Cached
 * entries carry no vector count, so they are reused for any count until Clear is called; a call
 * for another key than the last empties the cache first.
 */
using ZalriDor.VoiceMorph.TrackView;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ZalriDor.VoiceMorph.TrackView
{
	public partial class MinMaxMaker
	{
		private int m_nSig; // bitRate
		private int m_nChannels;

		private Dictionary<string, List<AudioSegmentItem>> m_KeyItemSegments = new Dictionary<string, List<AudioSegmentItem>>();
		private Dictionary<int, _MinMaxs>[] m_MinMaxs = new Dictionary<int, _MinMaxs>[2]; // Keyed on the vector number. No attempt yet made at data in reserve
		private Dictionary<string, string> m_KeyFilePath = new Dictionary<string, string>();
		private string m_strCachedKey; // The key whose file m_MinMaxs was read from.

		public MinMaxMaker()
		{
			m_MinMaxs[0] = new Dictionary<int, _MinMaxs>();
			m_MinMaxs[1] = new Dictionary<int, _MinMaxs>();
		}
		public void AddKey( string strKey, string strFilePath, int nSig, int nChannels)
		{
			// Sample size and channel count are shared by all keys; the last AddKey call sets them
			// for every file.
			m_nSig = nSig;
			m_nChannels = nChannels;
			List<AudioSegmentItem> AudioSegments = new List<AudioSegmentItem>();
			if( !m_KeyItemSegments.ContainsKey( strKey ) )
			{
				m_KeyItemSegments.Add( strKey, AudioSegments );
			}
			// The path is stored only if the file exists, and the first path given for a key is
			// kept.
			if( File.Exists( strFilePath ) )
			{
				if( !m_KeyFilePath.ContainsKey( strKey ) )
				{
					m_KeyFilePath.Add( strKey, strFilePath );
				}
			}
		}

		public void RemoveKey( string strKey )
		{
			if( m_KeyItemSegments.ContainsKey( strKey ) )
			{
				bool b = m_KeyItemSegments.Remove( strKey );
			}
			if( m_KeyFilePath.ContainsKey( strKey ) )
			{
				bool b = m_KeyFilePath.Remove( strKey );
			}
		}
		public List<AudioSegmentItem> GetMinMaxSegment( string strKey )
		{
			List<AudioSegmentItem> MinMaxsSeg = null;
			if( m_KeyItemSegments.ContainsKey( strKey ) )
			{
				MinMaxsSeg = m_KeyItemSegments[strKey];
			}
			else
			{
				MinMaxsSeg = new List<AudioSegmentItem>();
				m_KeyItemSegments.Add( strKey, MinMaxsSeg);
			}
			return MinMaxsSeg;
		}

		public void Clear()
		{
			m_MinMaxs[0].Clear();
			m_MinMaxs[1].Clear();
		}

		public string GetNecessaryMinMaxs( string strKey, int nChannel, int nVectors, int nLeftVector, int nRightVector )
		{
			if( strKey != m_strCachedKey )
			{
				Clear();
				m_strCachedKey = strKey;
			}
			if( m_KeyFilePath.ContainsKey( strKey ) )
			{
				string strFileName =m_KeyFilePath[strKey];
				if( File.Exists( strFileName ) )
				{
					this.prepareMinMaxs( strFileName, nChannel, nVectors, nLeftVector, nRightVector );
				}
			}
			XmlDocument doc = new XmlDocument();
			doc.LoadXml( XmlEmpty );
			XmlNode ndRoot = doc.DocumentElement;
			// Serializes every cached entry of the channel, not only the requested range.
			var mm_en = m_MinMaxs[nChannel].GetEnumerator();
			while( mm_en.MoveNext() )
			{
				mm_en.Current.Value.AddXml( doc, ndRoot );
			}

			return doc.OuterXml;
		}

		private void prepareMinMaxs( string strName, int nChannel, int nVectors, int nLeftVector, int nRightVector)
		{
			bool bDirty = false;
			// Reads the file only if some vector in [nLeftVector, nRightVector) is missing.
			for( int n = nLeftVector; n < nRightVector; ++n )
			{
				if( !m_MinMaxs[nChannel].ContainsKey( n ) )
				{
					bDirty = true;
					break;
				}
			}
			if(bDirty)
			{
				FileInfo fi = new FileInfo( strName );
				long length = fi.Length;
				// Bytes per frame: 16-bit stereo gives 2 × 2 = 4. The buffer holds twice one
				// vector's share and two frames, so a rounded-up span of a short file fits:
				// 4,000,000 bytes at 4 per frame over 500 vectors gives (2000 + 2) frames × 4 × 2
				// = 16,016 bytes.
				int divPos = ( m_nSig / 8 ) * m_nChannels;
				byte[] data = new byte[( (int)( length / divPos ) / nVectors + 2 ) * divPos * 2];
				using( FileStream fsFile = new FileStream( strName, FileMode.Open, FileAccess.Read ) )
				if( null != fsFile )
				{
					int skipSize = 1; // 2 is for skipping the left but.
					int divSize = 2;
					int offsetPerChannel = 0;
					// skipSize steps in 16-bit samples, divSize is bytes per frame, and
					// offsetPerChannel selects the interleaved channel.
					if( m_nChannels == 2 )
					{
						skipSize = 2;
						divSize = 4;
						offsetPerChannel = nChannel;
					}
					// Reading starts at the left vector's share of the file, rounded down to a
					// frame boundary.
					float nFrac = (float)nLeftVector / (float)nVectors;
					if( nFrac > 1.0f )
						nFrac = 1.0f;
					int toRead = (int)( length * nFrac );
					if( toRead % divPos != 0 )
					{
						toRead -= ( toRead % divPos );
					}
					int nPos = toRead;
					for( int n = nLeftVector; n < nRightVector; ++n )
					{
						// Each vector ends at its share of the file rounded up to a frame: with
						// 4,000,000 bytes and 500 vectors, vector 0 ends at 8000.
						nFrac = (float)( n + 1 ) / (float)nVectors;
						if( nFrac > 1.0f )
							nFrac = 1.0f;
						toRead = (int)( length * nFrac );
						if( toRead % divPos != 0 )
						{
							toRead += ( divPos - (toRead % divPos) );
						}
						if( !m_MinMaxs[nChannel].ContainsKey( n) )
						{
							// Seeks only when the previous read did not leave the stream at nPos.
							if( fsFile.Position != nPos )
							{
								fsFile.Position = nPos;
							}
							int toProcess = toRead - nPos;
							int read = fsFile.Read( data, 0, toProcess );
							nPos += read;
							float min = 0.0f;
							float max = 0.0f;
							bool bMaxInit = false;
							bool bMinInit = false;
							unsafe
							{
								fixed( byte* ptr = data )
								{
									short* pVal = (short*)ptr;
									pVal += offsetPerChannel;
									for( int i = 0; i < read / divSize; ++i )
									{
										// Scales samples to [-1, 1); min and max start at 0, so
										// each records only values beyond zero.
										float val = *pVal / 32768.0f;
										if( val > max )
										{
											max = val;
											bMaxInit = true;
										}
										if( val < min )
										{
											min = val;
											bMinInit = true;
										}
										pVal += skipSize; // Works for both Mono and Stereo. non-pertinant arle skipped.
									}
								}
							}
							_MinMaxs mm = new _MinMaxs();
							// If only one side moved past zero, both High and Low take that value;
							// if neither did, they stay as _MinMaxs sets them.
							if( bMaxInit )
								mm.High = max;
							else if( bMinInit )
								mm.High = min;
							if( bMinInit )
								mm.Low = min;
							else if( bMaxInit )
								mm.Low = max;
							mm.Position = n;
							m_MinMaxs[nChannel].Add( n, mm );
						}
						else
						{
							// For a cached vector, the read position jumps to its end so the next
							// vector starts aligned.
							nPos = toRead;
						}
					}
					fsFile.Close();
				}
			}
		}
	}
}
