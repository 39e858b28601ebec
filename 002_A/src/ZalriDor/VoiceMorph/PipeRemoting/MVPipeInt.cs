/*
 * Wraps one integer in a data contract so that serializers write its Value member.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace ZalriDor.VoiceMorph.PipeRemoting
{
	[System.Runtime.Serialization.DataContract]
	public class MVPipeInt
	{
		public MVPipeInt(int value)
		{
			Value = value;
		}

		[DataMember]
		public int Value { get; set; }
	}
}
