/*
 * Declares profile title, device, plugin loaded and item drawing delegates.
 */
using System;

namespace A
{
/// <summary>
/// Every handler must assign profileTitle before returning, since it is an out parameter.
/// </summary>
public delegate void ProfileTitleHandler(object sender, string profileFilePath, out string profileTitle);
public delegate void DeviceHandler(object sender, string deviceName, bool was);

/// <param name="uniqueVSTID">The effect id</param>
public delegate void PluginLoadedHandler(System.Guid uniqueVSTID);
public delegate void DrawItemHandler(object sender, System.Windows.Forms.DrawItemEventArgs e);
}
