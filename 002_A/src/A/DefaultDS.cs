namespace A
{
	/// <summary>
	/// A DS with no behaviour of its own beyond the base type.
	/// </summary>
	public class DefaultDS : DS
	{
		#region Methods
		//==============================================================================
		#region Name: DefaultDS, Decl: public DefaultDS()
		public DefaultDS()
		{
		}
		#endregion
		#endregion
	}
}
