using System.Windows.Forms;

namespace A
{
/// <param name="sender">sender of the event</param>
/// <param name="hasError"> true if an error occurs, otherwise, false</param>
/// <param name="errMsg">The error message.</param>
public delegate void ResultHandler(object sender, bool hasError, string errMsg);
public delegate void SwitchHandler(bool on);
/// <summary>
/// Takes a raw IntPtr, so whatever owns that handle must stay alive while the handler uses it.
/// </summary>
public delegate bool PluginHostHandler(System.Guid uniqueVSTID,
                 System.IntPtr hostHandle,
                 string filename);

/// <param name="sender">sender of the event</param>
/// <param name="pos">new position</param>
public delegate void PositionHandler(object sender, int pos);

public delegate void RefreshStateHandler();
}
