/*
 * Wraps Unity's Social API for Game Center: static calls open the native leaderboard and
 * achievement screens, and the instance, set in Start, resets achievements and loads scores.
 * AchievementListiOS holds the achievement ids as strings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class iosGameCenter : MonoBehaviour 
{
	private static ILeaderboard m_Leaderboard = null;
	public Text info;
	public static iosGameCenter instance;
	public string leaderboardName = "Top Score";
	public string leaderboardID = "top_score_one_man_army";

	public static string[] AchievementListiOS = 
	{
		"everyday_I_am_trufflin",
		"bacon_hero",
		"lance_hamstrong",
		"jean_claude_van_hog",
		"pretty_boaring_game_this",
		"pig_in_boots",
		"me_gusta",
		"impossi_poop",
		"life_of_pig",
		"ready_steady_poop",
		"st_just_got_real",
		"this_game_stinks",
		"a_pig_mistake",
		"the_notorious_pig",
		"count_porkula",
		"total_hambush",
		"pigtastic",
		"the_hogfather",
		"pigged_out"
	};

	void Start()
	{
		instance = this;
	}

	public void ReportCurrentScore(int currentScore)
	{
		// Uses the inspector leaderboard id, so callers only pass the score.
		ReportScore(currentScore,leaderboardID);
	}

	/// Show leaderboard
	public static void DisplayLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}
	public static void DisplayAchievment()
	{
		Social.ShowAchievementsUI();
	}

	public void ResetAllAchievements(){
		AchievementManager.instance.ResetAchievements();

		// Game Center data is reset 0.2 s after the local reset, and ClearText is queued 2 s
		// later; both run by method name.
		Invoke("ResetGameCenterData", 0.2f);
	}

	void ResetGameCenterData()
	{
		// The callback only logs whether the reset succeeded; nothing is retried.
		GameCenterPlatform.ResetAllAchievements ((bool resetResult) => {
			Debug.Log(resetResult ? "Reset done." : "Reset failed.");
		});
		Invoke("ClearText", 2f);
	}

	void ClearText()
	{
	}

	void ProcessAuthentication (bool success) 
	{
	}

	void ProcessLoadedAchievements (IAchievement[] achievements) 
	{
		// An empty array is logged as an error, but progress is still reported below.
		if (achievements.Length == 0)
			Debug.Log ("Error: no achievements found");
		else
			Debug.Log ("Got " + achievements.Length + " achievements");

		Social.ReportProgress ("Achievement01", 100.0, (bool result) => {
			if (result)
				Debug.Log ("Successfully reported achievement progress");
			else
				Debug.Log ("Failed to report achievement");
		});
	}

	public void ReportAchievement (string achievementId, double progress) 
	{
	}

	public void ReportScore (long score, string leaderboardID) 
	{
	}

	private void DoLeaderboard()
	{
		m_Leaderboard = Social.CreateLeaderboard();
		m_Leaderboard.id = leaderboardID;
		// Scores are read in the callback, after the load finishes; the result flag is only passed
		// along and not checked.
		m_Leaderboard.LoadScores(result => DidLoadLeaderboard(result));
	}

	private void DidLoadLeaderboard(bool result)
	{
		Debug.Log("Received " + m_Leaderboard.scores.Length + " scores");
		foreach (IScore score in m_Leaderboard.scores)
		{
			Debug.Log(score);
		}
	}
}
