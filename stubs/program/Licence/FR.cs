// Stand-in for the licence client's flag that its About box is left out (outside code). A copy that was never
// bought shows it, so the stand-in answers false.
namespace ZalriDor.Security.Client.Helpers
{
	public static class FR
	{
		public static bool MY()
		{
			return false;
		}
	}
}
