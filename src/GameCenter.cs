using UnityEngine;

/// <summary>
/// Reports the score and achievements through Unity's Social API, and keeps the best score shown.
/// </summary>
public class GameCenter : MonoBehaviour {
	public const string leaderboardHighscore = "highscore";
	public const string achievementPrizeWinner = "prize_winner";

	public void SubmitScore(int score) {
		if (score > HighscoreManager.highscore) {
			HighscoreManager.highscore = score;
		}
		Social.ReportScore (score, leaderboardHighscore, success => Debug.Log ("Score reported: " + success));
	}

	public static void IncrementAchievement(string achievementId, int steps) {
		Social.ReportProgress (achievementId, steps, success => Debug.Log ("Achievement reported: " + success));
	}
}
