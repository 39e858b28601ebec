/*
 * Holds a name, a prompt and an untyped list of items. The constructor starts the prompt as an
 * empty string and the list as a new empty ArrayList, and each property reads or replaces its
 * field directly.
 */
using System.Collections;

namespace A
{
	/// <summary>
	/// Summary description for OR.
	/// </summary>
	public class AdLinkEntry
	{
		#region properties
		string name;
        string prompt;
		ArrayList list;
		#endregion

		#region constructor
		public AdLinkEntry(string name)
		{
		    this.name = name;
            this.prompt = string.Empty;
			list = new ArrayList();
		}
		#endregion

		#region accessors
		public string Name
		{
			get 
			{
			    return this.name;
			}
			set 
			{
			    this.name = value;
			}
		}

        public string Prompt
        {
            get
            {
                return this.prompt;
            }
            set
            {
                this.prompt = value;
            }
        }


		/// <summary>
		/// Returns the live list, so adding to it changes this entry.
		/// </summary>
		public ArrayList Items
		{
			get 
			{
			    return this.list;
			}
			set 
			{
			    this.list = value;
			}
		}

		#endregion
	}
}
