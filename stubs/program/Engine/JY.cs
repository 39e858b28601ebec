// Stand-in for the real-time voice engine and its sound driver (outside code; no sound card here).
// The program's windows and pages drive it through JY. Device lists and levels come from a stand-in
// device; audio that it is handed is processed for real where a served package does the work.
namespace A
{
	public partial class JY
	{
	}
}
