/*
 * Plain bag of public fields with no behaviour. Both lists start empty and both percentages start
 * at 1.0, so a new instance is usable without further set-up.
 */
using System.Collections.Generic;

namespace ZalriDor.VoiceMorph
{
    /// <summary>
    /// for designer support, we need to define this class
    /// </summary>
    public class BarbellDisplayItem_Designer
    {
        public int X;
        public int Surface;
        public int Radius;
        public int Style;
        public bool Pinch;
        public List<int> BorderList_Designer = new List<int>();
        public List<int> BorderBackList_Designer = new List<int>();
        public float RadiusPercent = 1.0f;
        public float DownloadingPercent = 1.0f;

        public BarbellDisplayItem_Designer()
        {
        }
    }
}
