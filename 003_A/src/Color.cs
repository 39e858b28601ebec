/*
 * Declares the delegate signature for value-changed events, taking the sender and
 * ValueChangedEventArgs.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace A
{
	public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);
}
