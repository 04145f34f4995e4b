// Stand-in for the Unity Ads service (UnityEngine.Advertisements): prints what it is asked; a video
// shown is reported as watched to the end.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialized;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string gameId) {
			initialized = true;
			Debug.Log("Advertisement: initialized " + gameId);
		}

		/// <summary>True once initialized.</summary>
		public static bool IsReady() { return initialized; }

		public static void Show(string placementId, ShowOptions options) {
			Debug.Log("Advertisement: video shown");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
