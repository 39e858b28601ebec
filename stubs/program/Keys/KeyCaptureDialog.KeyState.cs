// Stand-in for the Windows key-state call (user32 GetKeyState) that the key-capture dialog reads to tell the left
// modifier keys from the right ones. There is no Windows keyboard state here: the state comes from the modifier
// keys that Windows Forms reports, and a pressed modifier counts as its left key.
using System.Windows.Forms;

namespace MorphVOXPro
{
	public partial class KeyCaptureDialog
	{
		/// <summary>Negative when the key is down, as the Windows call answers.</summary>
		private static short GetKeyState(int virtualKey)
		{
			Keys modifiers = Control.ModifierKeys;
			bool down = (virtualKey == VK_LSHIFT && (modifiers & Keys.Shift) != 0)
				|| (virtualKey == VK_LCONTROL && (modifiers & Keys.Control) != 0)
				|| (virtualKey == VK_LMENU && (modifiers & Keys.Alt) != 0);
			return down ? (short)-128 : (short)0;
		}
	}
}
