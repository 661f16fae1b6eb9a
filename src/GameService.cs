/*
 * Signs the local user in at Start through Unity's Social API. Once authenticated, it reports
 * scores to one leaderboard and sets achievements to 100 percent. Calls made before sign-in
 * succeeds are dropped, and each result is only logged.
 */
using UnityEngine;

/// <summary>
/// Leaderboard and achievements; reports are sent only once signed in.
/// </summary>
public class GameService : MonoBehaviour
{
	void Start()
	{
		Social.localUser.Authenticate(success => Debug.Log("Sign in: " + success));
	}

	public void UploadScoreToLeaderBorad(int score)
	{
		if (Social.localUser.authenticated)
		{
			Social.ReportScore(score, GPGSIds.leaderboard_best_score, success => Debug.Log("Score reported: " + success));
		}
	}

	public void UnlockAchievement(string id)
	{
		if (Social.localUser.authenticated)
		{
			Social.ReportProgress(id, 100.0, success => Debug.Log("Achievement reported: " + success));
		}
	}
}
