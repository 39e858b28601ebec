/*
 * Declares sender query, text and change delegates, a parameterless refresh, and a handler taking
 * Windows Forms MeasureItemEventArgs.
 */
using System.Windows.Forms;

namespace A
{
public delegate bool SenderQueryHandler(object sender);
public delegate string SenderTextHandler(object sender);
public delegate void RefreshHandler();
public delegate void SenderChangedHandler(object sender);
public delegate void MeasureItemHandler(object sender, MeasureItemEventArgs e);
}
