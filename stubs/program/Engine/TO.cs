// Stand-in for the voice engine's capture region record (outside code): one effect region of the
// capture that an add-on sets on the engine (WC.acl).
using System.Collections.Generic;

namespace A
{
	public class TO
	{
		/// <summary>Region start, end, type and index.</summary>
		public int MY;
		public int YY;
		public int SY;
		public int PY;
		/// <summary>The region is active.</summary>
		public bool chx;
		/// <summary>The two index lists of the region.</summary>
		public List<int> chy = new List<int>();
		public List<int> chz = new List<int>();
		/// <summary>Wet to dry, and wet to inverse.</summary>
		public float cia;
		public float cib;
	}
}
