/*
 * Static helpers for audio, archive and image data that share only the write buffer size.
 * WriteWavFile stores NSY.YY's transform of the data, not the data itself. OpenZip opens a WPY
 * archive straight from the file when it starts with the ZIP local header signature. Otherwise it
 * reads the whole file, passes it through NSY.SY and opens the result from memory. The other
 * helpers strip regex matches from text, copy embedded images, double 16-bit mono samples into
 * stereo and render grayscale bitmaps.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.Reflection;
using ZalriDor.Security.Client.Helpers;

namespace A
{
	public class MorphTools
	{
		/// <summary>
		/// Used both as the FileStream buffer size and as the largest single Write.
		/// </summary>
		static int rwBufCapacity = 2047;
		#region Constructor, Destructor
		public MorphTools()
		{
		}
		#endregion Constructor, Destructor
		public static void WriteWavFile(string wavFile, byte[] wavData)
		{
			byte[] MorphWavSF = NSY.YY(wavData);
			// The stream is closed in a finally block, so an exception during writing does not
			// leave it open.
			FileStream osh = File.Create(wavFile, rwBufCapacity);
			try
			{
				int totalWritten = 0;
				while (totalWritten < MorphWavSF.Length)
				{
					// The chunk is the smaller of the buffer size and what remains; 5000 bytes are
					// written as 2047, 2047 and 906.
					int capacity = Math.Min(rwBufCapacity, MorphWavSF.Length - totalWritten);
					osh.Write(MorphWavSF, totalWritten, capacity);
					totalWritten += capacity;
				}
				osh.Flush();
			}
			finally
			{
				osh.Close();
			}
		}
		public static WPY OpenZip(string fileName)
		{
			WPY testZip = null;
			FileStream testSt = null;
			bool testOe = false;
			// A missing file leaves testSt null, and the check below then opens the WPY by name.
			if (File.Exists(fileName))
			{
				testSt = File.OpenRead(fileName);
				if (testSt != null)
				{
					// The ZIP local file header signature, "PK" followed by 3 and 4.
					byte[] zipHeader = new byte[4]
					{
						0x50,
						0x4b,
						0x03,
						0x04
					};
					byte[] nfoBuff = new byte[4];
					int haveRead = testSt.Read(nfoBuff, 0, nfoBuff.Length);
					for (int i = 0; i < nfoBuff.Length; ++i)
					{
						// Any byte that differs marks the file for the in-memory path. A file
						// shorter than 4 bytes is compared against the zeros left in nfoBuff.
						if (nfoBuff[i] != zipHeader[i])
						{
							testOe = true;
							break;
						}
					}
				}
			}
			if ((!testOe) || (null == testSt))
			{
				if (testSt != null)
				{
					testSt.Close();
				}
				testZip = new WPY(fileName);
			}
			else
			{
				byte[] soGood = new byte[testSt.Length];
				testSt.Seek(0, SeekOrigin.Begin);
				int totalRead = 0;
				// Reads in chunks of at most 32767 bytes, and the last chunk shrinks to what is
				// left.
				int tryThis = Math.Min(soGood.Length, 32767);
				while (totalRead < soGood.Length)
				{
					tryThis = Math.Min(tryThis, soGood.Length - totalRead);
					if (tryThis <= 0)
					{
						break;
					}
					totalRead += testSt.Read(soGood, totalRead, tryThis);
				}
				testSt.Close();
				// The MemoryStream is built non-writable over NSY.SY's output of the whole file.
				testZip = new WPY(new MemoryStream(NSY.SY(soGood), false));
			}
			return testZip;
		}
		// Removes all tags from the given HTML string
		public static string StripHtml(string html)
		{
			// The pattern comes from SJ.MY, and every match is removed.
			string strRegex = SJ.MY(32250);
			System.Text.RegularExpressions.Regex myRegex = new System.Text.RegularExpressions.Regex(strRegex,
				System.Text.RegularExpressions.RegexOptions.None);

			// Replace matches with an empty string
			return myRegex.Replace(html, "");
		}
		public static Image LoadResourceImage(string imageName)
		{
			Image imgGood = null;
			// The resource name is the SJ.MY(6956) prefix plus imageName. A missing resource
			// returns null.
			Stream imgStream = Assembly.GetEntryAssembly().GetManifestResourceStream(SJ.MY(6956) + imageName);
			if (imgStream != null)
			{
				using (Image imgTemp = Image.FromStream(imgStream))
				{
					// Image.FromStream needs its stream for the image's lifetime, so a Bitmap copy
					// is taken before the stream is closed.
					imgGood = new Bitmap(imgTemp);
				}
				imgStream.Close();
			}
			return imgGood;
		}
		/// <summary>
		/// Reads the input as 16-bit samples and writes each one twice, as left then right. Bytes
		/// {a,b,c,d} hold samples s0 and s1 and give s0 s0 s1 s1 in 8 bytes. With an odd length the
		/// last byte is ignored and the last two output bytes stay zero.
		/// </summary>
		public static unsafe byte[] MonoToStereo(byte[] monoSamples)
		{
			int len = monoSamples.Length;
			byte[] stereoSamples = new byte[len * 2];

			fixed (byte* pMono = monoSamples, pStereo = stereoSamples)
			{
				short* iMono = (short*)pMono;
				short* iStereo = (short*)pStereo;
				for (int i = 0; i < len / 2; ++i)
				{
					*iStereo = *iMono; iStereo++;
					*iStereo = *iMono; iStereo++;
					iMono++;
				}
			}
			return stereoSamples;
		}
		public static Bitmap ToGrayscale(Bitmap source, float intensity = 1.0f)
		{
			Bitmap retVal = new Bitmap(source.Width, source.Height);
			Graphics bigG = Graphics.FromImage(retVal);

			try
			{
				// Each output channel is 0.3 R + 0.59 G + 0.11 B, times intensity, and alpha is
				// kept. Pure red at intensity 1 gives 76.5 in every channel before rounding, and
				// intensity 0.5 halves it.
				float R = (0.3f) * intensity;
				float G = (0.59F) * intensity;
				float B = 0.11F * intensity;

				ColorMatrix grayScaleM = new ColorMatrix(new float[][]{ new float[] {R,R,R,0,0},
					new float[] {G,G,G,0,0},
					new float[] {B,B,B,0,0},
					new float[] {0,0,0,1,0},
					new float[] {0,0,0,0,1}});
				using (ImageAttributes fooIA = new ImageAttributes())
				{
					fooIA.SetColorMatrix(grayScaleM);

					bigG.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height),
										0, 0, source.Width, source.Height, GraphicsUnit.Pixel, fooIA);
				}
			}
			finally
			{
				if (bigG != null)
				{
					bigG.Dispose();
				}
			}
			return retVal;
		}
	}
}
