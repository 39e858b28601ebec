/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using System.Windows.Forms;
using ZalriDor.MorphGlue;

namespace ZalriDor.VoiceMorph.PostFX
{
	public class FXOverTime
	{
		public FXOverTime()
		{
		}
	}
}
