/*
 * Declares sender allow, string list request, plugin, skin and generic event delegates; the
 * request variant also passes a bool.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace A
{
public delegate bool SenderAllowHandler(object sender);
public delegate List<string> StringListRequestHandler(object sender, bool was);
public delegate void PluginHandler(System.Guid uniqueVSTID);
public delegate void SkinHandler(object sender, string skinName);
public delegate void GenericEventHandler(object sender, EventArgs e);
}
