/*
 * Keeps segment lists and file paths for each track by name, and computes min/max peaks of a raw
 * PCM file over ranges of display columns. GetPeaksXml fills missing columns through ComputePeaks
 * and then serializes every cached peak of the channel. Peaks are cached only by channel and
 * column, not by track or column count. ClearPeaks must therefore be called before reading another
 * file or columnCount, or old entries are returned.
 */
using System;

using System.Collections.Generic;


using System.IO;

using System.Xml;

using ZalriDor.VoiceMorph.TrackView;

namespace A

{
    public class WaveformCache

    {

        Dictionary<String, List<AudioSegmentItem>> segments =

            new Dictionary<String, List<AudioSegmentItem>>();

        /// <summary>
        /// Index 0 and index 1 are the two channels. Any other channel value throws
        /// IndexOutOfRangeException.
        /// </summary>
        Dictionary<Int32, WavePeak>[] peaks = new Dictionary<Int32, WavePeak>[2];

        Dictionary<String, String> filePaths = new Dictionary<String, String>();

        public WaveformCache()

        {

            peaks[0] = new Dictionary<Int32, WavePeak>();

            peaks[1] = new Dictionary<Int32, WavePeak>();

        }

        /// <summary>
        /// An existing name keeps its first list and path. The path is recorded only if the file
        /// exists at this moment.
        /// </summary>
        public void AddTrack(String name, String path)

        {

            List<AudioSegmentItem> segmentList = new List<AudioSegmentItem>();

            if (!segments.ContainsKey(name))

            {

                segments.Add(name, segmentList);

            }

            if (File.Exists(path))

            {

                if (!filePaths.ContainsKey(name))

                {

                    filePaths.Add(name, path);

                }

            }

        }

        public void RemoveTrack(String name)

        {

            if (segments.ContainsKey(name))

            {

                segments.Remove(name);

            }

            if (filePaths.ContainsKey(name))

            {

                filePaths.Remove(name);

            }

        }

        /// <summary>
        /// Returns the stored list itself and creates an empty one on a miss, so additions made by
        /// callers persist.
        /// </summary>
        public List<AudioSegmentItem> GetSegments(String name)

        {

            List<AudioSegmentItem> segmentList =

                null;

            if (segments.ContainsKey(name))

            {

                segmentList = segments[name];

            }

            else

            {

                segmentList = new List<AudioSegmentItem>();

                segments.Add(name, segmentList);

            }

            return segmentList;

        }

        public void ClearPeaks()

        {

            peaks[0].Clear();

            peaks[1].Clear();

        }

        public String GetPeaksXml(String name, Int32 channel, Int32 columnCount, Int32 firstColumn, Int32 lastColumn)

        {

            if (filePaths.ContainsKey(name))

            {

                String path = filePaths[name];

                if (File.Exists(path))

                {

                    this.ComputePeaks(path, channel, columnCount, firstColumn, lastColumn);

                }

            }

            XmlDocument document = new XmlDocument();

            // The document's hidden template is its empty root, the element the track reader selects.
            document.AppendChild(document.CreateElement(SJ.MY(48322)));

            XmlNode root = document.DocumentElement;

            // Writes every cached column of the channel, not only firstColumn to lastColumn.
            foreach (var entry in peaks[channel])

            {

                entry.Value.WriteTo(document, root);

            }

            return document.OuterXml;

        }

        private unsafe void ComputePeaks(String path, Int32 channel, Int32 columnCount, Int32 firstColumn, Int32 lastColumn)

        {

            Boolean missing = false;

            // lastColumn is exclusive. The file is opened only if at least one column in the range
            // is uncached.
            for (Int32 column = firstColumn; column < lastColumn; ++column)

            {

                if (!peaks[channel].ContainsKey(column))

                {

                    missing = true;

                    break;

                }

            }

            if (missing)

            {

                FileInfo fileInfo = new FileInfo(path);

                Int64 fileLength = fileInfo.Length;

                // Bytes per frame from preferences. For example, 16-bit stereo gives 2 * 2 = 4.
                Int32 frameSize = AppPreferences.Instance.BitDepth / 8 * AppPreferences.Instance.Channels;

                // About two columns' worth of whole frames. A 4,000,000-byte file with 4-byte
                // frames and 500 columns gives 2000 frames, which is 8000 bytes, doubled to
                // 16,000.
                Int64 bufferSize = fileLength / frameSize / columnCount * frameSize * 2;

                Byte[] buffer = new Byte[bufferSize];

                FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);

                if (stream != null)

                using (stream)

                {

                    // Samples are read as 16-bit values whatever BitDepth says. In stereo each
                    // frame holds two values, and channelOffset picks the first or the second.
                    Int32 step = 1; Int32 frameBytes = 2; Int32 channelOffset = 0;

                    if (AppPreferences.Instance.Channels == 2)

                    {

                        step = 2; frameBytes = 4; channelOffset = channel;

                    }

                    // The column start is rounded down to a frame boundary, and each column end
                    // below is rounded up. Example: a 1,000,010-byte file with 4-byte frames, 4
                    // columns and firstColumn 1. The fraction 0.25 gives 250002, rounded down to
                    // 250000. The end fraction 0.5 gives 500005, rounded up to 500008, so 250008
                    // bytes are read. Columns past columnCount clamp to the file end.
                    Single fraction = firstColumn / (Single)columnCount;

                    if (fraction > 1.0F)

                    {

                        fraction = 1.0F;

                    }

                    Int32 offset = (Int32)(fileLength * fraction);

                    if (offset % frameSize != 0)

                    {

                        offset -= (offset % frameSize);

                    }

                    Int32 position = offset;

                    for (Int32 column = firstColumn; column < lastColumn; ++column)

                    {

                        fraction = (column + 1) / (Single)columnCount;

                        if (fraction > 1.0F)

                        {

                            fraction = 1.0F;

                        }

                        offset = (Int32)(fileLength * fraction);

                        if (offset % frameSize != 0)

                        {

                            offset += frameSize - (offset % frameSize);

                        }

                        // Cached columns are not read. Position jumps to their end offset so the
                        // next uncached column starts at its own boundary, and the stream seeks
                        // only when it is somewhere else.
                        if (!peaks[channel].ContainsKey(column))

                        {

                            if (stream.Position != position)

                            {

                                stream.Position = position;

                            }

                            Int32 count = offset - position;

                            // Read may return fewer bytes than requested. Only bytesRead are
                            // scanned, and position advances by that amount.
                            Int32 bytesRead = stream.Read(buffer, 0, count);

                            position += bytesRead;

                            // Both extremes start at 0 and are flagged only when a sample passes
                            // them.
                            Single minimum = 0.0F;

                            Single maximum = 0.0F;

                            Boolean hasMaximum = false;

                            Boolean hasMinimum = false;

                            fixed (Byte* bufferPtr = buffer)

                            {

                                Int16* sample = (Int16*)bufferPtr;

                                sample += channelOffset;

                                for (Int32 i = 0; i < bytesRead / frameBytes; ++i)

                                {

                                    // Divides by 32768, so -32768 becomes -1.0 and 16384 becomes
                                    // 0.5.
                                    Single value = *sample / (Int16.MaxValue + 1.0F);

                                    if (value > maximum)

                                    {

                                        maximum = value;

                                        hasMaximum = true;

                                    }

                                    if (value < minimum)

                                    {

                                        minimum = value;

                                        hasMinimum = true;

                                    }

                                    sample += step;

                                }

                            }

                            WavePeak peak = new WavePeak();

                            // A column whose samples share one sign gets the same value for both:
                            // samples 0.2 and 0.5 give Max and Min of 0.5. If nothing was read, or
                            // every sample was 0, neither is set and the new WavePeak keeps its
                            // initial values.
                            if (hasMaximum)

                            {

                                peak.Max = maximum;

                            }

                            else if (hasMinimum)

                            {

                                peak.Max = minimum;

                            }

                            if (hasMinimum)

                            {

                                peak.Min = minimum;

                            }

                            else if (hasMaximum)

                            {

                                peak.Min = maximum;

                            }

                            peak.Index = column;

                            peaks[channel].Add(column, peak);

                        }

                        else

                        {

                            position = offset;

                        }

                    }

                    stream.Close();

                }

            }

        }

    }

}
