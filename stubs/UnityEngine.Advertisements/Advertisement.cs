// Stand-in for Unity Ads' UnityEngine.Advertisements: once initialised a rewarded video is always ready, and Show plays it to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
			Debug.Log("Advertisement: initialized game " + gameId + (testMode ? " (test mode)" : ""));
		}

		public static bool IsReady(string placementId)
		{
			return isInitialized;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Advertisement: video " + placementId + " shown to the end");
			options.resultCallback(ShowResult.Finished);
		}
	}
}
