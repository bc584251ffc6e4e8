// Stand-in for presto.StateObject (a live-stream SDK type); only declared as a field by the dormant src/VideoUpload.cs.
namespace presto
{
	public class StateObject
	{
	}
}
