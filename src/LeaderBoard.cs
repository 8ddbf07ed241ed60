/*
 * Signs the player in through Unity's Social API backed by Google Play Games, reports scores to
 * one leaderboard and opens its UI.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class LeaderBoard : MonoBehaviour
{
	public static string leaderBoardIdIos = "best_score_knifehit";

	private void Start()
	{
		PlayGamesPlatform.DebugLogEnabled = true;
	}

	public void AuthenticateUser()
	{
		Social.localUser.Authenticate(delegate(bool success)
		{
			if (success)
			{
				Debug.Log("Log in success ");
			}
			else
			{
				Debug.Log("Log in unsuccessful");
			}
		});
		// The Play Games platform is configured and made the active Social implementation after
		// the sign-in request is issued.
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
	}

	public static bool isAuthenticated()
	{
		return Social.localUser.authenticated;
	}

	/// <summary>
	/// Scores are sent only while signed in; otherwise the call does nothing.
	/// </summary>
	public static void AddScoreToLearderBoard(long score)
	{
		if (isAuthenticated())
		{
			Debug.Log("Reporting score " + score + " on leaderboard " + leaderBoardIdIos);
			Social.ReportScore(score, leaderBoardIdIos, delegate(bool success)
			{
				if (success)
				{
					Debug.Log("Reported score successfully");
				}
				else
				{
					Debug.Log("Failed to report score");
				}
				Debug.Log((!success) ? "Failed to report score" : "Reported score successfully");
				Debug.Log("New Score:" + score);
			});
		}
	}

	public void ShowLeaderBoard()
	{
		// When signed out, this call only starts sign-in, so the board opens on a later call.
		if (!Social.localUser.authenticated)
		{
			print("login false");
			AuthenticateUser();
		}
		else
		{
			print("Logged in");
			Social.ShowLeaderboardUI();
		}
	}
}
