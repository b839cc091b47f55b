// Stand-in for the ad service: ready once initialized; Show plays the ad at once and reports Finished, or what
// a test sets in Advertisement.result. Not the ad service.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// what the next ads report; only a test's own call changes it
		public static ShowResult result = ShowResult.Finished;
		static bool s_initialized;

		public static bool isSupported => true;
		public static void Initialize(string gameId, bool testMode = false) => s_initialized = true;
		public static bool IsReady(string placementId) => s_initialized;
		public static void Show(string placementId, ShowOptions options) => options.resultCallback?.Invoke(result);

		internal static void Reset()
		{
			s_initialized = false;
			result = ShowResult.Finished;
		}
	}
}
