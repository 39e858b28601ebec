namespace A
{
	/// <summary>
	/// A page of the main window's page panel. MY refreshes the page from the data it shows.
	/// </summary>
	public interface IPage
	{
		void MY();
	}
}
