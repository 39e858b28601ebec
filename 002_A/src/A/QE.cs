/*
 * Declares sender name, device change, mix level, shift, empty event and item move delegates, plus
 * the two-member ArrangeMode enum.
 */
using System.Windows.Forms;

namespace A
{
public delegate string SenderNameHandler(object sender);
public delegate void DeviceChangedHandler(object sender, string deviceName, bool was);
public delegate void PluginMixLevelHandler(System.Guid uniqueVSTID, float mix);
public delegate void ShiftHandler(object sender, float shift, float strength);
public enum ArrangeMode
{
	Special,

	LeftToRight
}

/// <param name="sender">sender of the event</param>
/// <param name="e">empty content</param>
public delegate void EmptyEventHandler(object sender, System.EventArgs e);
/// <summary>
/// Takes the source TileNode first and the target second.
/// </summary>
public delegate void ItemMoveHandler(TileNode srcItem, TileNode tarItem);
}
