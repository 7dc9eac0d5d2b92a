/*
 * Drives the game through Launch host commands and asserts on the shown screen text, Global and
 * TodayData fields, leaderboard rows, energy points and FlurryAnalytics event counts. Before
 * login, tests set FB.standIn* values and seed App42 board entries with Score; Best reads a user's
 * top score back, and Backdate moves saved entry times by reflection on the service's static
 * boards field. Every test starts with Launch.Fresh, directly or through LaunchWithEnergy, then
 * sends "wait 12" before any other command. DeathMenu sets the run's score and opens the death
 * menu, which the leaderboard tests need before they open the board popup.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using Facebook.Unity;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>Facebook login, logout and invites, the App42 leaderboards and the daily counter.</summary>
public class SocialTests
{
	/// <summary>
	/// The user id the tests expect in Global.fbUserId after login; friends boards such as
	/// SpearFearFB key scores by this bare id.
	/// </summary>
	const string Me = "100000000000001";
	/// <summary>
	/// Global boards such as SpearFear key a user as name, '?', id, as the seeded entries like
	/// "F2?2" and "Friend Two?2" show.
	/// </summary>
	const string MeGlobal = "Stand-in Player?" + Me;

	/// <summary>
	/// Records the highest value in a successful response's score list; a failed request leaves
	/// best at -1.
	/// </summary>
	class Answer : App42CallBack
	{
		/// <summary>
		/// Best reads this field as soon as the request call returns, so only a callback made
		/// before that return is seen.
		/// </summary>
		public double best = -1;
		public void OnSuccess(object response) { best = ((Game)response).GetScoreList().Max(s => s.GetValue()); }
		public void OnException(Exception exception) { }
	}

	/// <summary>
	/// The Answer passed here is discarded, so whether the save succeeded is not checked.
	/// </summary>
	static void Score(string game, string user, int score)
	{
		new ScoreBoardService().SaveUserScore(game, user, score, new Answer());
	}

	/// <summary>The user's best on a board, -1 when there is none.</summary>
	static double Best(string game, string user)
	{
		Answer answer = new Answer();
		new ScoreBoardService().GetHighestScoreByUser(game, user, answer);
		return answer.best;
	}

	/// <summary>Moves the user's saved scores on a board back to the given time.</summary>
	static void Backdate(string game, string user, DateTime time)
	{
		// The private static boards dictionary is keyed by game name; its entries are read and
		// written through public user and time fields found by reflection.
		IDictionary boards = (IDictionary)typeof(ScoreBoardService).GetField("boards", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		foreach (object entry in (IEnumerable)boards[game])
		{
			// Every entry of this user on the board is moved, not just the highest one.
			if ((string)entry.GetType().GetField("user").GetValue(entry) == user)
			{
				entry.GetType().GetField("time").SetValue(entry, time);
			}
		}
	}

	/// <summary>Runs host commands; a command the game failed on fails the test.</summary>
	static string Do(params string[] commands)
	{
		string output = Launch.Do(commands);
		Assert.DoesNotContain("error:", output);
		return output;
	}

	static void LaunchWithEnergy()
	{
		Launch.Fresh();
		// Energy is switched on and saved before the relaunch, so the relaunched game starts with
		// energy enabled.
		Global.isEnergyEnabled = true;
		PlayerPrefs.Save();
		Launch.Relaunch();
	}

	static string Login()
	{
		// The "wait 3" gives the login flow time to finish before the screen text is taken.
		return Do("send FacebookManger OnClickFBLogin", "wait 3", "show");
	}

	/// <summary>The run ends with this score: the death menu opens.</summary>
	static string DeathMenu(int score)
	{
		Global.currentScore = score;
		// Switching state directly ends the run without playing one; "wait 1" lets the menu settle
		// before "show".
		MenuSystem.instance.changeState(StateID.DeathMenuState, false);
		return Do("wait 1", "show");
	}

	static string Row(int i)
	{
		App42LeaderBoard b = App42LeaderBoard.instance;
		// A slot counts only while its name text's parent is active and reads "rank name score",
		// such as "3 Friend 3 20"; a hidden slot gives an empty string.
		return b.nameText[i].transform.parent.gameObject.activeSelf ? b.rankText[i].text + " " + b.nameText[i].text + " " + b.scoreText[i].text : "";
	}

	static string[] Rows()
	{
		// Visible rows in slot order, with hidden slots dropped.
		return Enumerable.Range(0, App42LeaderBoard.instance.nameText.Length).Select(Row).Where(r => r != "").ToArray();
	}

	static int Highlighted()
	{
		// Index of the first active user highlight, or -1 when none is shown.
		return Array.FindIndex(App42LeaderBoard.instance.userHighLight, h => h.activeSelf);
	}

	static bool Active(string name)
	{
		return Engine.Find(name).activeSelf;
	}

	static int Events(string name)
	{
		// Counts events with this name recorded since the launch.
		return FlurryAnalytics.events.Count(e => e.name == name);
	}

	// ---- job 1: login ----

	[Fact]
	public void LoginFromTheMapSavesTheAccountShowsConnectedAndUploadsBestScores()
	{
		Launch.Fresh();
		Do("wait 12");
		// The local best on location 0 set before login goes to both SpearFearFB and SpearFear
		// under MeGlobal, while location 1's board CannonKaboomFB gets no entry.
		Global.levelHighestScore[0] = 70;
		string screen = Do("send FacebookManger OnClickFBLogin", "show");

		Assert.Equal(Me, Global.fbUserId);
		Assert.Equal("Stand-in Player", Global.fbname);
		Assert.Equal(FB.standInToken, Global.fbAcessToken);
		Assert.Contains("FacebookManger.fbDisConnectBtn[0]", screen);
		Assert.DoesNotContain("FacebookManger.fbConnectBtn[0]", screen);
		Assert.Equal(70, Best("SpearFearFB", Me));
		Assert.Equal(70, Best("SpearFear", MeGlobal));
		Assert.Equal(-1, Best("CannonKaboomFB", Me));
	}

	[Fact]
	public void SameAccountKeepsTheLocalBestsAndAnotherAccountWipesThem()
	{
		Launch.Fresh();
		Do("wait 12");
		Login();
		Global.levelHighestScore[0] = 70;
		TodayData.TTS = 30;
		// Logging out and back in with the same id keeps the location bests and the daily counter
		// TodayData.TTS.
		Do("send FacebookManger OnClickLoginLogout");
		Login();
		Assert.Equal(70, Global.levelHighestScore[0]);
		Assert.Equal(30, TodayData.TTS);

		Do("send FacebookManger OnClickLoginLogout");
		// A different user id on the next login resets all three location bests and the daily
		// counter, and the map shows 0.
		FB.standInUserId = "200";
		FB.standInUserName = "Other Player";
		string screen = Login();
		Assert.Equal(new[] { 0, 0, 0 }, Global.levelHighestScore);
		Assert.Equal(0, TodayData.TTS);
		Assert.Equal("200", Global.fbUserId);
		Assert.Contains("MenuSystem.highScoreText[0]: \"0\"", screen);
	}

	[Fact]
	public void OfflineLoginShowsTheNoInternetPopup()
	{
		// Offline, the login click shows the no-internet popup, logs misc_nointernet once and
		// leaves the user logged out.
		Launch.Fresh(online: false);
		Do("wait 12");
		string screen = Do("send FacebookManger OnClickFBLogin", "show");

		Assert.Contains("FacebookManger.noInternetConnectionPopup", screen);
		Assert.Equal(1, Events("misc_nointernet"));
		Assert.False(FB.IsLoggedIn);
		Assert.Equal("", Global.fbUserId);
		// The popup hides itself within "wait 1.5".
		Assert.DoesNotContain("FacebookManger.noInternetConnectionPopup", Do("wait 1.5", "show"));
	}

	[Fact]
	public void LoginWithEnergyOnPaysTheBonusOnce()
	{
		LaunchWithEnergy();
		Do("wait 12");
		int before = EnergySystem.instance.EnergyPoints;
		// With energy on, the first login adds 3 points and shows the GREAT! popup.
		string screen = Login();

		Assert.Contains("EnergySystem.loginSuccessPopupHUDText: \"GREAT!\"", screen);
		Assert.Contains("EnergySystem.loginSuccessPopupEPText: \"+3\"", screen);
		Assert.Equal(before + 3, EnergySystem.instance.EnergyPoints);
		Do("send FacebookManger OnClickLoginLogout");
		// A second login of the same account adds no more points.
		Login();
		Assert.Equal(before + 3, EnergySystem.instance.EnergyPoints);
	}

	// ---- job 2: logout ----

	[Fact]
	public void LogoutOnTheDeathMenuShowsDisconnectedAndHidesTheBoardImage()
	{
		Launch.Fresh();
		// A friend with a score gives the death menu a board image, which logout must hide.
		FB.standInFriends = new List<string> { "2" };
		Score("SpearFearFB", "2", 80);
		Do("wait 12");
		Login();
		DeathMenu(50);
		Assert.True(Active("MenuSystem.app42LeaderbordImage"));

		// The death menu shows the connect buttons at index 2, where the map login test checks
		// index 0.
		string screen = Do("send FacebookManger OnClickLoginLogout", "show");
		Assert.False(FB.IsLoggedIn);
		Assert.Equal(0, FacebookManger.fbLoggedIn);
		Assert.Contains("FacebookManger.fbConnectBtn[2]", screen);
		Assert.DoesNotContain("FacebookManger.fbDisConnectBtn[2]", screen);
		Assert.DoesNotContain("MenuSystem.app42LeaderbordImage", screen);
		Assert.Contains("MenuSystem.userLocalBestScore", screen);
	}

	// ---- job 3: friend invite ----

	[Fact]
	public void FriendInviteRewardsTheFriendsWhoJoinedOnce()
	{
		LaunchWithEnergy();
		// Friend 2 already has a score and friends 3 and 4 do not, so only friend 2 counts as
		// joined at the first invite.
		FB.standInFriends = new List<string> { "2", "3", "4" };
		Score("SpearFearFB", "2", 10);
		Score("SpearFearFB", Me, 5);
		Do("wait 12");
		Login();
		int before = EnergySystem.instance.EnergyPoints;

		// The friends already playing become the baseline: nothing is paid, the friends board opens.
		Do("send FacebookManger OnClickFriendInviteButton");
		Assert.Equal(1, Events("fb_invite_complete"));
		Assert.Equal(1, Global.fbFriendInviteCount);
		Assert.True(DeathMenuState.instance.leaderbordPOpup.activeSelf);
		Assert.Equal(before, EnergySystem.instance.EnergyPoints);

		// Two more friends now have scores: the second invite pays 10 points for them, 5 each, and
		// logs fb_invite_accepted once.
		Score("SpearFearFB", "3", 10);
		Score("SpearFearFB", "4", 10);
		string screen = Do("send FacebookManger OnClickFriendInviteButton", "show");
		Assert.Equal(1, Events("fb_invite_accepted"));
		Assert.Equal(before + 10, EnergySystem.instance.EnergyPoints);
		Assert.Contains("EnergySystem.loginSuccessPopupInfoText: \"You got 2 friends\\ninto the game.\"", screen);

		// A third invite with no newly joined friends logs fb_invite_complete again but pays and
		// accepts nothing.
		Do("send FacebookManger OnClickFriendInviteButton");
		Assert.Equal(3, Events("fb_invite_complete"));
		Assert.Equal(1, Events("fb_invite_accepted"));
		Assert.Equal(before + 10, EnergySystem.instance.EnergyPoints);
	}

	// ---- job 4: the leaderboard popup on the death menu ----

	[Fact]
	public void DeathMenuLeaderboardLogsInSavesTheRunAndFillsTheTabs()
	{
		Launch.Fresh();
		FB.standInFriends = new List<string> { "2", "3" };
		Score("SpearFearFB", "2", 80);
		Score("SpearFearFB", "3", 20);
		Score("SpearFear", "Friend Two?2", 80);
		Do("wait 12");
		// There is no login yet: opening the friends board from the death menu logs in, saves the
		// run's 50 to both boards, and then lists the friends.
		DeathMenu(50);

		string screen = Do("send MenuSystem OnClickFriendsLeaderboardButton", "show");
		Assert.Equal(Me, Global.fbUserId);
		Assert.Equal(50, Best("SpearFearFB", Me));
		Assert.Equal(50, Best("SpearFear", MeGlobal));
		Assert.Contains("MenuSystem.leaderbordPOpup", screen);
		Assert.Equal(new[] { "1 Friend 2 80", "2 Stand-in Player 50", "3 Friend 3 20" }, Rows());
		// The player's 50 falls between 80 and 20, so the highlight is on index 1.
		Assert.Equal(1, Highlighted());
		Assert.Contains("MenuSystem.friendNameText[0]: \"Friend 2\"", screen);

		// The global tab shows the part of a name before '?', so "Friend Two?2" is listed as
		// "Friend Two".
		Do("send App42LeaderBoard onClickGlobalLeaderbord");
		Assert.Equal(new[] { "1 Friend Two 80", "2 Stand-in Player 50" }, Rows());
		Assert.Equal(1, Highlighted());
		// Both highlights stay on after the switch, so the tab and the period are chosen
		// independently.
		Assert.True(Active("App42LeaderBoard.todayHighlighImage"));
		Assert.True(Active("App42LeaderBoard.globalHighlighImage"));
	}

	[Fact]
	public void PlayerBelowTheTopRowsIsAppendedHighlightedAndScrolledTo()
	{
		Launch.Fresh();
		// There are eleven friends, ids 2 to 12, scoring 102 to 112, so every one of them is above
		// the player's 50.
		FB.standInFriends = Enumerable.Range(2, 11).Select(i => "" + i).ToList();
		foreach (string id in FB.standInFriends)
		{
			Score("SpearFearFB", id, 100 + int.Parse(id));
			Score("SpearFear", "F" + id + "?" + id, 100 + int.Parse(id));
		}
		Do("wait 12");
		Login();
		DeathMenu(50);
		App42LeaderBoard board = App42LeaderBoard.instance;

		Do("send MenuSystem OnClickFriendsLeaderboardButton");
		// The friends tab has 11 rows and appends the player as index 10 with rank 11, although
		// eleven friends score higher; scrolling is enabled and the grid is moved to 710.
		Assert.Equal(11, Rows().Length);
		Assert.Equal("11 Stand-in Player 50", Row(10));
		Assert.Equal(10, Highlighted());
		Assert.True(board.scrollRect.enabled);
		Assert.Equal(710f, board.leaderbordGrid.localPosition.y);

		// The global all-time tab lists all eleven, ending with F2 at rank 11, and then the player
		// at rank 12.
		Do("send App42LeaderBoard onClickGlobalLeaderbord", "send App42LeaderBoard onClickAllTimeBtn");
		Assert.Equal(12, Rows().Length);
		Assert.Equal("11 F2 102", Row(10));
		Assert.Equal("12 Stand-in Player 50", Row(11));
		Assert.Equal(11, Highlighted());

		// Dragging past the end: the scroll event clamps the grid at the last row.
		board.leaderbordGrid.localPosition = new Vector2(0f, 5000f);
		Do("send App42LeaderBoard updateApp42");
		// The grid is clamped at 810 for this 12-row list, against 710 for the 11-row friends
		// list.
		Assert.Equal(810f, board.leaderbordGrid.localPosition.y);
	}

	[Fact]
	public void TodayTabsCountFromMidnightForFriendsAndFromYesterday2359Globally()
	{
		Launch.Fresh();
		FB.standInFriends = new List<string> { "2", "3" };
		Score("SpearFearFB", "2", 80);
		Score("SpearFear", "F2?2", 80);
		Score("SpearFearFB", "3", 90);
		Score("SpearFear", "F3?3", 90);
		// Friend 2's scores move to 30 seconds before today's midnight, and friend 3's to two days
		// back.
		DateTime midnight = DateTime.Today;
		Backdate("SpearFearFB", "2", midnight.AddSeconds(-30));
		Backdate("SpearFear", "F2?2", midnight.AddSeconds(-30));
		Backdate("SpearFearFB", "3", midnight.AddDays(-2));
		Backdate("SpearFear", "F3?3", midnight.AddDays(-2));
		Do("wait 12");
		Login();
		DeathMenu(50);

		Do("send MenuSystem OnClickFriendsLeaderboardButton");
		// The friends today tab counts only from midnight, so both friends drop out; the global
		// today tab keeps friend 2, whose 23:59:30 is after yesterday 23:59.
		Assert.Equal(new[] { "1 Stand-in Player 50" }, Rows());
		Do("send App42LeaderBoard onClickAllTimeBtn");
		Assert.Equal(new[] { "1 Friend 3 90", "2 Friend 2 80", "3 Stand-in Player 50" }, Rows());
		Do("send App42LeaderBoard onClickTodayBtn", "send App42LeaderBoard onClickGlobalLeaderbord");
		Assert.Equal(new[] { "1 F2 80", "2 Stand-in Player 50" }, Rows());
		Do("send App42LeaderBoard onClickAllTimeBtn");
		Assert.Equal(new[] { "1 F3 90", "2 F2 80", "3 Stand-in Player 50" }, Rows());
	}

	[Fact]
	public void SpinnerIgnoresTapsAndFailedRequestsShowTheErrorText()
	{
		Launch.Fresh();
		Do("wait 12");
		Login();
		DeathMenu(50);
		Do("send MenuSystem OnClickFriendsLeaderboardButton");
		App42LeaderBoard board = App42LeaderBoard.instance;

		// While the loading image is active, the tab taps are ignored and the today and friends
		// highlights stay on.
		board.loadingImg.SetActive(true);
		Do("send App42LeaderBoard onClickAllTimeBtn", "send App42LeaderBoard onClickGlobalLeaderbord");
		Assert.True(board.todayHighlighImage.activeSelf);
		Assert.True(board.freindHighlightImage.activeSelf);

		// The session's token has expired: the friends board answers an error.
		FacebookManger.acessToken = "expired";
		board.loadingImg.SetActive(false);
		// The failed request shows the exception text, hides the spinner and leaves no rows.
		Do("send App42LeaderBoard onClickTodayBtn");
		Assert.True(board.exceptionText.gameObject.activeSelf);
		Assert.False(board.loadingImg.activeSelf);
		Assert.Empty(Rows());

		// An invite whose friend count fails opens the friends board with the error.
		DeathMenuState.instance.leaderbordPOpup.SetActive(false);
		Do("send FacebookManger OnClickFriendInviteButton");
		Assert.True(DeathMenuState.instance.leaderbordPOpup.activeSelf);
		Assert.True(board.exceptionText.gameObject.activeSelf);
	}

	// ---- job 5: best scores per location after login ----

	[Fact]
	public void BestScoresAfterLoginKeepTheHigherSideOnEachLocation()
	{
		Launch.Fresh();
		Score("SpearFearFB", Me, 30);
		Score("CannonKaboomFB", Me, 40);
		Do("wait 12");
		// The stored id already matches Me, so login merges instead of wiping: location 0 keeps
		// local 60 over the board's 30 and uploads it, location 1 takes the board's 40 over local
		// 0, and location 2 stays 0.
		Global.fbUserId = Me;
		Global.levelHighestScore[0] = 60;
		string screen = Login();

		Assert.Equal(new[] { 60, 40, 0 }, Global.levelHighestScore);
		Assert.Equal(60, Best("SpearFearFB", Me));
		Assert.Equal(60, Best("SpearFear", MeGlobal));
		Assert.Contains("MenuSystem.highScoreText[1]: \"40\"", screen);
		Assert.Equal(40, Global.CBOOM);
		// The loading screen is hidden again once the merge has finished.
		Assert.False(App42LeaderBoard.instance.loadingScreen.activeSelf);
	}

	// ---- job 6: the daily counter ----

	[Fact]
	public void DailyCounterIsKeptThroughTheDayAndStartsAgainOnANewDay()
	{
		Launch.Fresh();
		Do("wait 12");
		TodayData.TTS = 40;
		// currentDay is stored as now in invariant culture, so it counts as today and a run of 25
		// leaves the counter at 40.
		PlayerPrefs.SetString("currentDay", DateTime.Now.ToString(CultureInfo.InvariantCulture));
		DeathMenu(25);
		Assert.Equal(40, TodayData.TTS);

		// A stored day of yesterday starts a new day: the counter becomes the run's 25, and
		// currentDay is rewritten with today's date.
		PlayerPrefs.SetString("currentDay", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
		DeathMenu(25);
		Assert.Equal(25, TodayData.TTS);
		Assert.Equal(DateTime.Today, Convert.ToDateTime(PlayerPrefs.GetString("currentDay"), CultureInfo.InvariantCulture).Date);
	}

	[Fact]
	public void DailyCounterStartsAgainInANewMonthOnTheSameDayNumber()
	{
		Launch.Fresh();
		Do("wait 12");
		TodayData.TTS = 40;
		// The same day number one month back still counts as a new day, so matching the day of the
		// month alone does not keep the counter.
		PlayerPrefs.SetString("currentDay", DateTime.Now.AddMonths(-1).ToString(CultureInfo.InvariantCulture));
		DeathMenu(25);
		Assert.Equal(25, TodayData.TTS);
	}
}
