/*
 * Declares id query, sender flag, bypass switch, change, item point and progress text delegates,
 * plus the MenuKind enum.
 */
using System.Windows.Forms;

namespace A
{
public delegate string IdQueryHandler(object sender, string id);
public delegate bool SenderFlagHandler(object sender);
/// <summary>
/// Members are numbered 0 to 4 in declaration order, so MorphContext is the default.
/// </summary>
public enum MenuKind
{
	MorphContext,

	GlobalWindow,

	PluginContext,

	TaskbarContext,

	Favorites
}
public delegate void PluginBypassSwitchHandler(System.Guid uniqueVSTID,
                 bool bypass);
public delegate void ChangedHandler();
public delegate void ItemPointHandler(object sender, TileNode item, System.Drawing.Point ptClient);
public delegate void ProgressTextHandler(int progress, string text);
}
