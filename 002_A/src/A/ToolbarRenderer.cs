/*
 * Draws tool strips with the given professional color table, but sets the arrows of menu items to
 * DarkMenuColorTable.SY before the base renderer paints them.
 */
using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// MyToolbarRenderer
	/// </summary>
	public class ToolbarRenderer : ToolStripProfessionalRenderer
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ToolbarRenderer(ProfessionalColorTable professionalColors)
			: base(professionalColors)
		{
		}

		/// <summary>
		/// OnRenderArrow
		/// </summary>
		protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
		{
		 if (e.Item is ToolStripMenuItem)
			 	 e.ArrowColor = DarkMenuColorTable.SY; 
			base.OnRenderArrow (e);
		}
	}
}
