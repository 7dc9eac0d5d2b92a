// Replacement of App42's game scoreboard service (com.shephertz.app42.paas.sdk.csharp.game): scores are kept
// in memory for the process, per game name and user, with the time they were saved. Highest score, ranking,
// top N, top in a time window and the Facebook variants (limited to the Facebook stand-in's signed-in user and
// the friends it lists) are computed with real sorting and ranks. A query with nothing to answer calls
// OnException, as the back end answers "no scores" with an error. Callbacks run before the request returns.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;

namespace com.shephertz.app42.paas.sdk.csharp.game
{
	public class ScoreBoardService
	{
		class Entry
		{
			public string user;
			public double value;
			public DateTime time;
			public long order;
		}

		static readonly Dictionary<string, List<Entry>> boards = new Dictionary<string, List<Entry>>();
		static long saved;

		/// <summary>Drops every saved score (for tests).</summary>
		public static void ClearAll()
		{
			boards.Clear();
		}

		public void SaveUserScore(string gameName, string userName, double gameScore, App42CallBack callBack)
		{
			Entry entry = new Entry { user = userName, value = gameScore, time = DateTime.Now, order = saved++ };
			List<Entry> board;
			if (!boards.TryGetValue(gameName, out board)) {
				board = new List<Entry>();
				boards[gameName] = board;
			}
			board.Add(entry);
			App42Log.Console("SaveUserScore " + gameName + " " + userName + " " + gameScore);
			Answer(gameName, new List<Game.Score> { ToScore(entry, null, false) }, callBack);
		}

		public void GetHighestScoreByUser(string gameName, string userName, App42CallBack callBack)
		{
			List<Entry> best = BestPerUser(gameName, null, null, null).Where(e => e.user == userName).ToList();
			Answer(gameName, best.Select(e => ToScore(e, null, false)).ToList(), callBack);
		}

		public void GetUserRanking(string gameName, string userName, App42CallBack callBack)
		{
			List<Entry> best = BestPerUser(gameName, null, null, null);
			int index = best.FindIndex(e => e.user == userName);
			List<Game.Score> scores = new List<Game.Score>();
			if (index >= 0) {
				scores.Add(ToScore(best[index], (index + 1).ToString(), false));
			}
			Answer(gameName, scores, callBack);
		}

		public void GetTopNRankers(string gameName, int max, App42CallBack callBack)
		{
			Answer(gameName, Ranked(BestPerUser(gameName, null, null, null), max, false), callBack);
		}

		public void GetTopRankings(string gameName, DateTime startDate, DateTime endDate, App42CallBack callBack)
		{
			Answer(gameName, Ranked(BestPerUser(gameName, null, startDate, endDate), int.MaxValue, false), callBack);
		}

		public void GetTopNRankersFromFacebook(string gameName, string fbAccessToken, int max, App42CallBack callBack)
		{
			GetFromFacebook(gameName, fbAccessToken, null, null, max, callBack);
		}

		public void GetTopNRankersFromFacebook(string gameName, string fbAccessToken, DateTime startDate, DateTime endDate, int max, App42CallBack callBack)
		{
			GetFromFacebook(gameName, fbAccessToken, startDate, endDate, max, callBack);
		}

		void GetFromFacebook(string gameName, string fbAccessToken, DateTime? start, DateTime? end, int max, App42CallBack callBack)
		{
			// Only a token equal to FB.standInToken is accepted, and a null or any other string
			// fails with 400, so a token Facebook itself would accept still fails here.
			if (string.IsNullOrEmpty(fbAccessToken) || fbAccessToken != FB.standInToken) {
				App42Log.Console("GetTopNRankersFromFacebook " + gameName + ": invalid Facebook access token");
				callBack.OnException(new App42Exception("Invalid Facebook access token.", 400, 3501));
				return;
			}
			HashSet<string> circle = new HashSet<string>(FB.standInFriends);
			circle.Add(FB.standInUserId);
			Answer(gameName, Ranked(BestPerUser(gameName, circle, start, end), max, true), callBack);
		}

		/// <summary>Each user's best score, best first; on a tie the earlier save comes first.</summary>
		static List<Entry> BestPerUser(string gameName, HashSet<string> users, DateTime? start, DateTime? end)
		{
			List<Entry> board;
			if (!boards.TryGetValue(gameName, out board)) {
				return new List<Entry>();
			}
			return board
				.Where(e => (users == null || users.Contains(e.user)) && (start == null || e.time >= start.Value) && (end == null || e.time <= end.Value))
				.GroupBy(e => e.user)
				.Select(g => g.OrderByDescending(e => e.value).ThenBy(e => e.order).First())
				.OrderByDescending(e => e.value).ThenBy(e => e.order)
				.ToList();
		}

		static List<Game.Score> Ranked(List<Entry> best, int max, bool withProfile)
		{
			List<Game.Score> scores = new List<Game.Score>();
			for (int i = 0; i < best.Count && i < max; i++) {
				scores.Add(ToScore(best[i], (i + 1).ToString(), withProfile));
			}
			return scores;
		}

		static Game.Score ToScore(Entry e, string rank, bool withProfile)
		{
			Game.Score.FacebookProfile profile = null;
			if (withProfile) {
				// Only FB.standInUserId gets a set name; every friend is named "Friend " plus
				// their id, where the real service gives each player their Facebook name.
				string name = e.user == FB.standInUserId ? FB.standInUserName : "Friend " + e.user;
				profile = new Game.Score.FacebookProfile(e.user, name, "https://graph.facebook.com/" + e.user + "/picture");
			}
			return new Game.Score(e.user, e.value, rank, e.time, profile);
		}

		static void Answer(string gameName, List<Game.Score> scores, App42CallBack callBack)
		{
			if (scores.Count == 0) {
				App42Log.Console("No scores found for game '" + gameName + "'");
				callBack.OnException(new App42Exception("Scores for the game '" + gameName + "' do not exist.", 404, 3002));
				return;
			}
			callBack.OnSuccess(new Game(gameName, scores));
		}
	}

	public class Game
	{
		string name;
		IList<Score> scoreList;

		public Game(string name, IList<Score> scoreList)
		{
			this.name = name;
			this.scoreList = scoreList;
		}

		public IList<Score> GetScoreList() { return scoreList; }

		public override string ToString()
		{
			return "Game " + name + " (" + scoreList.Count + " scores)";
		}

		public class Score
		{
			string userName;
			double value;
			string rank;
			DateTime createdOn;
			FacebookProfile facebookProfile;

			public Score(string userName, double value, string rank, DateTime createdOn, FacebookProfile facebookProfile)
			{
				this.userName = userName;
				this.value = value;
				this.rank = rank;
				this.createdOn = createdOn;
				this.facebookProfile = facebookProfile;
			}

			public string GetUserName() { return userName; }
			public double GetValue() { return value; }
			public string GetRank() { return rank; }
			public FacebookProfile GetFacebookProfile() { return facebookProfile; }

			public class FacebookProfile
			{
				string id;
				string name;
				string picture;

				public FacebookProfile(string id, string name, string picture)
				{
					this.id = id;
					this.name = name;
					this.picture = picture;
				}

				public string GetName() { return name; }
				public string GetPicture() { return picture; }
			}
		}
	}
}
