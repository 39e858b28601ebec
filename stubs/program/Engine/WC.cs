// Stand-in for the voice engine's capture record (outside code): the frame an add-on captures (handle and
// name) and its effect regions, as the program mirrors them (MC.ud) and hands them on (TU, EX, SpeechBuilder).
using System;
using System.Collections.Generic;

namespace A
{
	public class WC
	{
		/// <summary>A frame is captured.</summary>
		public bool MY;
		/// <summary>The capture's effects are enabled.</summary>
		public bool YY;
		/// <summary>Captured frame name and handle.</summary>
		public string aci = string.Empty;
		public IntPtr acm;
		/// <summary>Input and output volume of the capture.</summary>
		public float ack = 1f;
		public float acj = 1f;
		/// <summary>Effect regions by index.</summary>
		public Dictionary<int, TO> acl = new Dictionary<int, TO>();
	}
}
