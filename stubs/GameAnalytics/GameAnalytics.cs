// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK). It is a stand-in: the calls are accepted
// and nothing is sent.
namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus
	{
		Complete,
		Fail,
	}

	public static class GameAnalytics
	{
		public static void Initialize()
		{
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
		{
		}
	}
}
