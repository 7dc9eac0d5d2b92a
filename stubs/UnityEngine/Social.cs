// Stand-in for the Unity engine's Social API (the platform's sign-in, achievements and leaderboards service) and
// GameCenterPlatform: a plain local stand-in. Sign-in succeeds unless Social.authenticateSucceeds is false;
// reports are printed, recorded in Social.reportedProgress / Social.reportedScores and answered true; the UIs only log.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
	}

	public interface IAchievement
	{
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}

	// The signed-in user of the stand-in; authenticated is settable so a sign-out can clear it.
	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = Social.authenticateSucceeds;
			Console.WriteLine("[Social] Authenticate: " + (authenticated ? "signed in" : "failed"));
			if (callback != null)
				callback(authenticated);
		}
	}

	// A leaderboard that loads no scores.
	public class Leaderboard : ILeaderboard
	{
		public string id { get; set; }
		public IScore[] scores { get; private set; } = new IScore[0];

		public void LoadScores(Action<bool> callback)
		{
			scores = new IScore[0];
			if (callback != null)
				callback(true);
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ResetAllAchievements(Action<bool> callback)
		{
			Console.WriteLine("[Social] GameCenterPlatform.ResetAllAchievements");
			if (callback != null)
				callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static bool authenticateSucceeds = true;
		public static readonly List<(string id, double progress)> reportedProgress = new List<(string id, double progress)>();
		public static readonly List<(long score, string board)> reportedScores = new List<(long score, string board)>();

		static LocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reportedProgress.Add((achievementID, progress));
			Console.WriteLine("[Social] ReportProgress " + achievementID + " " + progress);
			if (callback != null)
				callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			reportedScores.Add((score, board));
			Console.WriteLine("[Social] ReportScore " + board + " " + score);
			if (callback != null)
				callback(true);
		}

		public static void ShowAchievementsUI() { Console.WriteLine("[Social] ShowAchievementsUI"); }
		public static void ShowLeaderboardUI() { Console.WriteLine("[Social] ShowLeaderboardUI"); }

		public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

		// For tests and the host between launches: signs the user out, clears the records, sign-in succeeds again.
		public static void Reset()
		{
			user.authenticated = false;
			authenticateSucceeds = true;
			reportedProgress.Clear();
			reportedScores.Clear();
		}
	}
}
