/*
 * Supplies dark colors to the professional tool strip renderer. Shared static colors feed the
 * overridden properties, and each gradient's start and end return one color, so menus paint as
 * flat fills.
 */
using System.Drawing;
using System.Windows.Forms;

namespace A
{
	public class DarkMenuColorTable : ProfessionalColorTable
	{
		/// <summary>
		/// Static and writable, so assigning it recolors every table that reads it. Used for
		/// backgrounds, image margins and the pressed gradient.
		/// </summary>
		public static Color MY = Color.FromArgb(20, 20, 20);

		public static Color YY = Color.FromArgb(20, 40, 80);

		public static Color SY = Color.FromArgb(210, 210, 210);

		public static Color PY = Color.FromArgb(40, 40, 40);

		public static Color KY = Color.FromArgb(120, 120, 120);

		public override Color ToolStripDropDownBackground => MY;

		public override Color ImageMarginGradientBegin => MY;

		public override Color ImageMarginGradientMiddle => MY;

		public override Color ImageMarginGradientEnd => MY;

		public override Color MenuBorder => PY;

		public override Color MenuItemBorder => PY;

		public override Color MenuItemSelected => YY;

		public override Color MenuStripGradientBegin => MY;

		public override Color MenuStripGradientEnd => MY;

		public override Color MenuItemSelectedGradientBegin => YY;

		public override Color MenuItemSelectedGradientEnd => YY;

		public override Color MenuItemPressedGradientBegin => MY;

		public override Color MenuItemPressedGradientEnd => MY;

		/// <summary>
		/// Dark and light separator lines share one gray, giving a single-tone rule.
		/// </summary>
		public override Color SeparatorDark => KY;

		public override Color SeparatorLight => KY;
	}
}
