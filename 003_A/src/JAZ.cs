namespace A
{
	/// <summary>
	/// Stand-in for this library's hidden-string accessor: it decodes nothing and answers a stable
	/// placeholder made from the number, such as "j1964".
	/// </summary>
	internal static class JAZ
	{
		internal static string AZ(int id)
		{
			return "j" + id;
		}
	}
}
