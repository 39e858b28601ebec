using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// Drop-down list of the pages: a read-only combo box whose entries and chosen entry the pages
	/// use by the names YY (the entries) and SY (the chosen entry).
	/// </summary>
	public class DropDownComboBox : ComboBox
	{
		public DropDownComboBox()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public ComboBox.ObjectCollection YY
		{
			get { return this.Items; }
		}

		public object SY
		{
			get { return this.SelectedItem; }
		}
	}
}
