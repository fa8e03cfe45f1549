// Stand-ins for Unity's leaderboards (Social) and ads (UnityEngine.Advertisements): sign-in and ad
// services are not rebuilt; no player is signed in and no ad is ever ready.
using System;

namespace UnityEngine {
	public static class Social {
		public static void ReportScore(long score, string board, Action<bool> callback) {
			Debug.Log("Social: score " + score + " for " + board + " not reported, no player is signed in");
			callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Debug.Log("Social: progress " + progress + " for " + achievementID + " not reported, no player is signed in");
			callback(false);
		}
	}
}

namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool IsReady(string placementId) {
			return false;
		}
	}
}
