// Stand-in for the resource loader that the other version's forms call after InitializeComponent (outside code, not
// in the repository). Here ComponentResourceManager.ApplyResources has already put each form's .resx values on its
// controls, so there is nothing left to load: the control is left as it is.
using System.Windows.Forms;

namespace Loader
{
	public static class ResourceLoader
	{
		public static void load_resources(Control control)
		{
		}
	}
}
