/*
 * Declares a callback type, nested in WF, that receives only the sender.
 */
using System.Windows.Forms;

namespace A
{
	public partial class WF : Form
	{
		public delegate void DF(object sender);
	}
}
