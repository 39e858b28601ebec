// Stand-in for the voice engine's sound device record (outside code): one entry of the device lists
// that JY.MY(...) answers from the stand-in device.
using System;

namespace A
{
	public class SS
	{
		public string Name;
		public Guid Id;

		public SS(string name, Guid id)
		{
			Name = name;
			Id = id;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
