// Engine stand-in (see JY.cs): the capture an add-on sets on the engine (a captured frame by handle and
// name, and its effect regions with wet and dry levels). There is no plug-in host here: the engine keeps
// the capture and its regions as the program sets them, and the voice passes it unchanged.
using System;
using System.Collections.Generic;

namespace A
{
	public partial class JY
	{
		private readonly WC capture = new WC();

		/// <summary>Takes the capture's frame; false when there is none.</summary>
		public bool MY(IntPtr handle, string name)
		{
			lock (sync)
			{
				if (handle == IntPtr.Zero)
				{
					return false;
				}
				capture.acm = handle;
				capture.aci = name ?? string.Empty;
				capture.MY = true;
				return true;
			}
		}

		/// <summary>Lets the frame go; true when one was taken.</summary>
		public bool EY()
		{
			lock (sync)
			{
				bool was = capture.MY;
				capture.MY = false;
				capture.acm = IntPtr.Zero;
				capture.aci = string.Empty;
				capture.acl.Clear();
				return was;
			}
		}

		/// <summary>A frame is taken.</summary>
		public bool HY()
		{
			lock (sync)
			{
				return capture.MY;
			}
		}

		/// <summary>Capture processing on or off (no plug-in host to run it).</summary>
		public void CY(bool on)
		{
		}

		/// <summary>Capture effects enabled.</summary>
		public void RY(bool on)
		{
			lock (sync)
			{
				capture.YY = on;
			}
		}

		/// <summary>Input and output volume of the capture.</summary>
		public void EY(float level)
		{
			lock (sync)
			{
				capture.ack = level;
			}
		}

		public void HY(float level)
		{
			lock (sync)
			{
				capture.acj = level;
			}
		}

		/// <summary>Adds an effect region; false when no frame is taken or the index is in use.</summary>
		public bool YY(int start, int end, int type, int index, bool active, ref List<int> first, ref List<int> second)
		{
			lock (sync)
			{
				if (!capture.MY || capture.acl.ContainsKey(index))
				{
					return false;
				}
				TO region = new TO { MY = start, YY = end, SY = type, PY = index, chx = active };
				region.chy.AddRange(first ?? new List<int>());
				region.chz.AddRange(second ?? new List<int>());
				capture.acl.Add(index, region);
				return true;
			}
		}

		/// <summary>Drops every region.</summary>
		public void LS()
		{
			lock (sync)
			{
				capture.acl.Clear();
			}
		}

		/// <summary>Turns every region off.</summary>
		public void WS()
		{
			lock (sync)
			{
				foreach (TO region in capture.acl.Values)
				{
					region.chx = false;
				}
			}
		}

		/// <summary>Starts the capture with the regions as set (no plug-in host to run it).</summary>
		public void RS()
		{
		}

		public void YY(int index, bool active)
		{
			lock (sync)
			{
				TO region;
				if (capture.acl.TryGetValue(index, out region))
				{
					region.chx = active;
				}
			}
		}

		/// <summary>Wet to dry of a region.</summary>
		public void MY(int index, float value)
		{
			lock (sync)
			{
				TO region;
				if (capture.acl.TryGetValue(index, out region))
				{
					region.cia = value;
				}
			}
		}

		/// <summary>Wet to inverse of a region.</summary>
		public void YY(int index, float value)
		{
			lock (sync)
			{
				TO region;
				if (capture.acl.TryGetValue(index, out region))
				{
					region.cib = value;
				}
			}
		}
	}
}
