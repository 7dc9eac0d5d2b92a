/*
 * Drives the whole game through the Launch and Engine host to check energy, the energy popup, the
 * daily reward, reminders, ads and purchases from end to end. Nearly every test starts with
 * Install, which runs Launch.Fresh, writes chosen PlayerPrefs and saves them, then relaunches so
 * the next run starts from those values and waits to reach the map. Input goes in as host commands
 * ("send Object Method arg", "wait seconds", "pause", "resume", "quit"). Results are read from the
 * game's static state, the Java calls recorded by AndroidJavaObject and the Flurry events. Saved
 * times are written relative to DateTime.Now in the invariant culture, so the outcomes follow the
 * real clock.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>Energy, the energy popup, daily reward, notifications, ads and purchases.</summary>
public class EconomyTests
{
	/// <summary>
	/// Prefix of the AndroidJavaObject.Returns keys, joined to a method name with a dot.
	/// </summary>
	const string Native = "com.solvalor.android.AndroidNative";

	/// <summary>An install whose saved values are set before its first run, launched to the map.</summary>
	static void Install (bool energy, Action prefs = null)
	{
		Launch.Fresh ();
		if (energy) {
			Global.isEnergyEnabled = true;
		}
		// Set on every Install; LoginBonusPassesTheCapAndTheHeartsCountTheHudUp skips Install and
		// so is the test that sees the sign-in bonus added.
		PlayerPrefsX.SetBool ("IsGooglePlayeLoginEPAdded", true);
		prefs?.Invoke ();
		// Puts the values in PlayerPrefs.json before the relaunch, since PlayerPrefs.Reload drops
		// anything not saved.
		PlayerPrefs.Save ();
		Launch.Relaunch ();
		Launch.Do ("wait 12");
	}

	/// <summary>
	/// Stores the energy count and a regeneration start minutesAgo in the past, in the invariant
	/// culture so the game can parse it back on any machine.
	/// </summary>
	static void Energy (int points, double minutesAgo)
	{
		PlayerPrefs.SetInt ("EnergyPoints", points);
		PlayerPrefs.SetString ("RegenerationTime", DateTime.Now.AddMinutes (-minutesAgo).ToString (CultureInfo.InvariantCulture));
	}

	static EnergySystem ES { get { return EnergySystem.instance; } }

	/// <summary>
	/// Expects an object named exactly after the component's type; if none exists, the lookup gives
	/// null and the call fails.
	/// </summary>
	static T Get<T> () where T : Component
	{
		return Engine.Find (typeof (T).Name).GetComponent<T> ();
	}

	static StateID State { get { return MenuSystem.instance.CurrentStateID; } }

	static List<AndroidJavaObject.JavaCall> Notifications ()
	{
		return AndroidJavaObject.Calls.Where (c => c.method == "sendNotification").ToList ();
	}

	/// <summary>
	/// Throws if no event of that name was logged, or if the last one lacks the key.
	/// </summary>
	static string LastEvent (string name, string key)
	{
		return FlurryAnalytics.events.Last (e => e.name == name).parameters [key];
	}

	// ---- 1. energy ----

	[Fact]
	public void PickAndReplayCostARunAndTooLittleOpensTheEnergyPopup ()
	{
		// Starting at 2, the pick takes one point (1) and the first retry takes the last (0); the
		// second retry finds 0 and stops at the death menu with the popup open.
		Install (true, () => Energy (2, 0));

		Launch.Do ("send MenuSystem OnCastleSelect 0", "wait 3");
		Assert.Equal (StateID.InGameMenuState, State);
		Assert.Equal (1, ES.EnergyPoints);

		Launch.Do ("send AIHandler GameOver 0", "wait 3", "send MenuSystem OnClickRetryButton", "wait 3");
		Assert.Equal (StateID.InGameMenuState, State);
		Assert.Equal (0, ES.EnergyPoints);

		Launch.Do ("send AIHandler GameOver 0", "wait 3", "send MenuSystem OnClickRetryButton", "wait 3");
		Assert.Equal (StateID.DeathMenuState, State);
		Assert.True (ES.energyPopup.activeSelf);
		Assert.Equal (0, ES.EnergyPoints);
	}

	[Fact]
	public void LoginBonusPassesTheCapAndTheHeartsCountTheHudUp ()
	{
		Launch.Fresh ();
		Global.isEnergyEnabled = true;
		PlayerPrefs.Save ();
		Launch.Relaunch ();
		Launch.Do ("wait 12");
		Assert.True (ES.loginSuccessPopup.activeSelf);
		Assert.Equal (13, ES.EnergyPoints);

		List<string> hud = new List<string> { ES.HUDEPText.text };
		Launch.Do ("send EnergySystem OnClickLoginSuccessPopup");
		// Samples the HUD text for 30 frames and keeps each change, so the assert needs it to
		// count 10, 11, 12, 13 one step at a time rather than jump to 13.
		for (int i = 0; i < 30; i++) {
			if (hud.Last () != ES.HUDEPText.text)
				hud.Add (ES.HUDEPText.text);
			Engine.Step ();
		}
		Assert.Equal (new[] { "10", "11", "12", "13" }, hud);
		Assert.False (ES.loginSuccessPopup.activeSelf);
	}

	[Fact]
	public void RegenerationAddsWholeIntervalsAndCarriesTheRestOver ()
	{
		// 3 points and 25.1 minutes: two whole 10-minute intervals give 5, and the 5.1 minutes
		// left are kept by moving the saved start forward, so the timer shows 4 minutes and some
		// seconds.
		Install (true, () => Energy (3, 25.1));

		Assert.Equal (5, ES.EnergyPoints);
		double carried = (DateTime.Now - Convert.ToDateTime (ES.RegenerationTime, CultureInfo.InvariantCulture)).TotalMinutes;
		Assert.InRange (carried, 5, 5.5);
		Assert.StartsWith ("MORE IN 04:", ES.moreEPInTimeText.text);
		Assert.True (ES.moreEPInTimeText.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void RegenerationStopsAtTheCap ()
	{
		// 35 minutes would earn 3 points, but the cap of 10 stops it at 2, clears the saved start
		// and hides the timer.
		Install (true, () => Energy (8, 35));

		Assert.Equal (10, ES.EnergyPoints);
		Assert.Equal ("", ES.RegenerationTime);
		Assert.False (ES.moreEPInTimeText.transform.parent.gameObject.activeSelf);
	}

	// ---- 2. the energy popup ----

	[Fact]
	public void EnergyPopupVideoAddsEnergyAndUnpaidPacksAddNothing ()
	{
		// With 0 points, picking a castle opens the popup; the video adds watchAdsFreeLifeEP,
		// which the HUD shows as 2.
		Install (true, () => Energy (0, 1));
		Launch.Do ("send MenuSystem OnCastleSelect 0");
		Assert.True (ES.energyPopup.activeSelf);

		Launch.Do ("send EnergySystem OnClickWatchVideoAds", "wait 1");
		Assert.Equal (EnergySystem.watchAdsFreeLifeEP, ES.EnergyPoints);
		Assert.Equal ("2", ES.HUDEPText.text);

		// Billing.Store.pays is still false here, so none of the three packs changes the count.
		Launch.Do ("send InAppPurchase ProceedToPurchase oma_energy_pack1", "send InAppPurchase ProceedToPurchase oma_energy_pack2",
			"send InAppPurchase ProceedToPurchase oma_energy_pack3");
		Assert.Equal (2, ES.EnergyPoints);
	}

	[Fact]
	public void PaidEnergyPackAddsItsEnergyPastTheCap ()
	{
		Install (true);
		Billing.Store.pays = true;
		Launch.Do ("send InAppPurchase ProceedToPurchase oma_energy_pack3");
		Assert.Equal (70, ES.EnergyPoints);
	}

	// ---- 3. daily reward ----

	static void Daily (int day, double daysSinceStart, double daysSinceLast)
	{
		// Writes the streak day and how many days ago the streak began and the last visit was.
		PlayerPrefs.SetInt ("UserCurrentDayInGame", day);
		PlayerPrefs.SetString ("DateInitialized", DateTime.Now.AddDays (-daysSinceStart).ToString (CultureInfo.InvariantCulture));
		PlayerPrefs.SetString ("LastTimeUserArrived", DateTime.Now.AddDays (-daysSinceLast).ToString (CultureInfo.InvariantCulture));
	}

	static string[] Slots ()
	{
		return Get<DailyRewardSystem> ().dailyRewardUI.Select (u => u.text_Claim.text).ToArray ();
	}

	[Fact]
	public void NewDayGrantsTheDaysEnergyAndMarksTheSlots ()
	{
		// Day 0 with a visit yesterday moves to day 1 and adds 2 (10 to 12); the slot after the
		// claimed one reads TOMORROW.
		Install (true, () => Daily (0, 1, 1));
		DailyRewardSystem daily = Get<DailyRewardSystem> ();

		Assert.Equal (1, DailyRewardSystem.userCurrentDayInGame);
		Assert.Equal (12, ES.EnergyPoints);
		Assert.True (daily.dailyRewardPopUp.activeSelf);
		Assert.Equal (new[] { "CLAIMED", "TOMORROW", "LOCKED", "LOCKED", "LOCKED", "LOCKED", "LOCKED" }, Slots ());

		Launch.Do ("send DailyRewardSystem OnClickClose");
		Assert.False (daily.dailyRewardPopUp.activeSelf);
	}

	[Fact]
	public void DayCountStopsAtSevenAndTheSameDayGivesNothing ()
	{
		// Day 7 a day later stays at 7 and adds 10 (20), with every slot claimed.
		Install (true, () => Daily (7, 9, 1));
		Assert.Equal (7, DailyRewardSystem.userCurrentDayInGame);
		Assert.Equal (20, ES.EnergyPoints);
		Assert.All (Slots (), s => Assert.Equal ("CLAIMED", s));

		// A last visit at the current time is the same day: the day stays 3 and energy stays at
		// 10.
		Install (true, () => Daily (3, 3, 0));
		Assert.Equal (3, DailyRewardSystem.userCurrentDayInGame);
		Assert.Equal (10, ES.EnergyPoints);

		// The date counts, not the hours: over half a day earlier today is the same day, under
		// half a day but before midnight is a new one.
		bool afternoon = DateTime.Now.Hour >= 12;
		// Which case is checked depends on the hour the test runs at; each run covers only one of
		// the two.
		DateTime last = afternoon ? DateTime.Today : DateTime.Today.AddSeconds (-1);
		Install (true, () => {
			Daily (3, 3, 0);
			PlayerPrefs.SetString ("LastTimeUserArrived", last.ToString (CultureInfo.InvariantCulture));
		});
		Assert.Equal (afternoon ? 3 : 4, DailyRewardSystem.userCurrentDayInGame);
	}

	[Fact]
	public void SkippedDayRestartsTheStreakOnlyAfterTheFirstWeek ()
	{
		// A 3-day gap after a 10-day-old start resets the streak to day 1 (+2 energy) and moves
		// DateInitialized to now.
		Install (true, () => Daily (5, 10, 3));
		Assert.Equal (1, DailyRewardSystem.userCurrentDayInGame);
		Assert.Equal (12, ES.EnergyPoints);
		Assert.InRange ((DateTime.Now - Convert.ToDateTime (PlayerPrefs.GetString ("DateInitialized"), CultureInfo.InvariantCulture)).TotalMinutes, 0, 1);

		// The same 3-day gap in a streak begun 5 days ago still advances day 2 to 3.
		Install (true, () => Daily (2, 5, 3));
		Assert.Equal (3, DailyRewardSystem.userCurrentDayInGame);
	}

	// ---- 4. notifications ----

	[Fact]
	public void PauseSchedulesRemindersInSecondsAndResumeCancelsThem ()
	{
		// Points 2 and 4 minutes into regeneration, so the energy_full reminder is due after (8
		// missing × 10 − 4) minutes, 4560 seconds.
		Install (true, () => Energy (2, 4));
		AndroidJavaObject.Calls.Clear ();

		Launch.Do ("pause");
		List<AndroidJavaObject.JavaCall> sent = Notifications ();
		Assert.Equal (new object[] { "day1_nudge", "day3_nudge", "day7_nudge", "day15_nudge", "day30_nudge", "day50_nudge", "energy_full" },
			sent.Select (c => c.args [0]));
		// args[3] holds the delay in seconds (1, 3, 7, 15, 30 and 50 days for the nudges); args[4]
		// holds the notification id.
		Assert.Equal (new object[] { 86400, 259200, 604800, 1296000, 2592000, 4320000, (8 * 10 - 4) * 60 }, sent.Select (c => c.args [3]));
		Assert.Equal (new object[] { 0, 1, 2, 3, 4, 5, 6 }, sent.Select (c => c.args [4]));

		AndroidJavaObject.Calls.Clear ();
		Launch.Do ("resume");
		Assert.Equal ("cancelAllNotification", AndroidJavaObject.Calls.Last ().method);

		// Closed from the background: the quit sends the seven again under the same ids.
		AndroidJavaObject.Calls.Clear ();
		Launch.Do ("pause", "quit");
		Assert.Equal (new object[] { 0, 1, 2, 3, 4, 5, 6, 0, 1, 2, 3, 4, 5, 6 }, Notifications ().Select (c => c.args [4]));
	}

	[Fact]
	public void EnergyFullReminderOnlyWhenEnergyIsBelowTheCondition ()
	{
		// With 5 points, pausing schedules the nudges but no energy_full reminder.
		Install (true, () => Energy (5, 4));
		AndroidJavaObject.Calls.Clear ();
		Launch.Do ("pause");
		Assert.DoesNotContain ("energy_full", Notifications ().Select (c => c.args [0]));
	}

	[Fact]
	public void LaunchAfterAGapSendsItsNudgeAndRestartsTheCount ()
	{
		// A count begun 3 days ago logs day3_nudge and restarts at today's date; one begun 2 days
		// ago logs an empty name.
		Install (false, () => PlayerPrefs.SetString ("notificationStartDate", DateTime.Now.AddDays (-3).ToString (CultureInfo.InvariantCulture)));
		Assert.Equal ("day3_nudge", LastEvent ("notif_gamelaunch", "notif_content"));
		Assert.Equal (DateTime.Now.Date, Convert.ToDateTime (PlayerPrefs.GetString ("notificationStartDate"), CultureInfo.InvariantCulture).Date);

		Install (false, () => PlayerPrefs.SetString ("notificationStartDate", DateTime.Now.AddDays (-2).ToString (CultureInfo.InvariantCulture)));
		Assert.Equal ("", LastEvent ("notif_gamelaunch", "notif_content"));
	}

	[Fact]
	public void OpeningNotificationIdMapsToItsNudgeName ()
	{
		Install (false);
		NotificationManager notify = Get<NotificationManager> ();
		// Id 4 gives day30_nudge, the nudge sent under id 4 in
		// PauseSchedulesRemindersInSecondsAndResumeCancelsThem.
		AndroidJavaObject.Returns [Native + ".getNotificationID"] = 4;
		Assert.Equal ("day30_nudge", notify.GetNotificationMessage ());
		Assert.Equal ("day30_nudge", LastEvent ("notif_gamelaunch", "notif_content"));

		int events = FlurryAnalytics.events.Count;
		// -1 comes back as the text "-1" and logs no event.
		AndroidJavaObject.Returns [Native + ".getNotificationID"] = -1;
		Assert.Equal ("-1", notify.GetNotificationMessage ());
		Assert.Equal (events, FlurryAnalytics.events.Count);
	}

	// ---- 5. ads ----

	[Fact]
	public void VideoPlaysThroughTheReadyNetworkAndPaysOut ()
	{
		Install (true, () => Energy (5, 0));
		// The shipped set-up enables zapr too: it is started and loads a video, but vmax ranks first.
		Assert.Contains (AndroidJavaObject.Calls, c => c.method == "initZaprSDKAd");
		Assert.Equal ("onAdReady", ZaprCall.instance.zaprStatus);
		Assert.True (VmaxAdManager.isInterstialAvailable);
		Assert.True (AdManager.instance.IsVideoAdsAvailable ());

		Launch.Do ("send EnergySystem OnClickWatchVideoAds");
		// The video adds 2 (5 to 7) and, once it is over, the loading screen is hidden,
		// videoAdShowCalled is false and no video is ready.
		Assert.Equal (7, ES.EnergyPoints);
		Assert.Equal ("vmax", LastEvent ("ads_incentvid_start", "ad_network"));
		Assert.False (MenuSystem.instance.GetComponent<LevelSelection> ().loadingScreen.activeSelf);
		Assert.False (AdManager.instance.videoAdShowCalled);
		Assert.False (VmaxAdManager.isVideoAvailable);

		// Just over a second later a video is cached again.
		Launch.Do ("wait 1.1");
		Assert.True (VmaxAdManager.isVideoAvailable);
		// An interstitial cached afterwards leaves the video ready.
		Launch.Do ("send VmaxAdManager adViewDidCacheAd 2");
		Assert.True (VmaxAdManager.isVideoAvailable);
	}

	[Fact]
	public void HighestPriorityReadyNetworkPlaysTheVideo ()
	{
		Launch.Fresh ();
		// Steps at most 600 frames, until the set-up for zapr exists, so its rank can be changed
		// before the networks start.
		for (int i = 0; i < 600 && AdManager.adNetworks [AdManager.ZAPR] == null; i++)
			Engine.Step ();			// until the ad set-up is read, before the map starts the networks
		// Rank 0 makes zapr win here; rank 2 later makes vmax win.
		AdManager.adNetworks [AdManager.ZAPR].priorityRankForIncentVideo = 0;
		Launch.Do ("wait 12");
		Assert.Equal ("onAdReady", ZaprCall.instance.zaprStatus);

		string key = "com.solvalorads.adnetwork.ZaprAdNetwork.showVideoAds";
		Func<object[], object> show = AndroidJavaObject.Handlers [key];
		bool loadingShown = false;
		AndroidJavaObject.Handlers [key] = args => {
			loadingShown = MenuSystem.instance.GetComponent<LevelSelection> ().loadingScreen.activeSelf;
			return show (args);
		};
		try {
			Launch.Do ("send EnergySystem OnClickWatchVideoAds");
		} finally {
			// Restores the handler even if the send throws, since Handlers is static and shared
			// with the other tests.
			AndroidJavaObject.Handlers [key] = show;
		}
		Assert.True (loadingShown);
		Assert.Equal ("zapr", LastEvent ("ads_incentvid_start", "ad_network"));
		Assert.False (MenuSystem.instance.GetComponent<LevelSelection> ().loadingScreen.activeSelf);

		AdManager.adNetworks [AdManager.ZAPR].priorityRankForIncentVideo = 2;
		Launch.Do ("wait 1.1", "send EnergySystem OnClickWatchVideoAds");
		Assert.Equal ("vmax", LastEvent ("ads_incentvid_start", "ad_network"));
	}

	[Fact]
	public void VideosStopAtTheSessionCap ()
	{
		Install (true, () => Energy (0, 0));
		// Each video adds 2 to the 0 start, so the capped run of 5 reaches 10.
		for (int i = 0; i < Global.incentiveVideoCap; i++)
			Launch.Do ("send EnergySystem OnClickWatchVideoAds", "wait 1.1");
		Assert.Equal (10, ES.EnergyPoints);
		Assert.False (AdManager.instance.IsVideoAdsAvailable ());

		// One more request past the cap adds nothing, and the shown count stays 5.
		Launch.Do ("send EnergySystem OnClickWatchVideoAds", "wait 1.1");
		Assert.Equal (10, ES.EnergyPoints);
		Assert.Equal (5, AdManager.instance.incentVideoShownCount);
	}

	static void Die ()
	{
		// One death, then 2 simulated seconds for the game to react.
		Launch.Do ("send AIHandler GameOver 0", "wait 2");
	}

	[Fact]
	public void InterstitialShowsOnTheAttemptTheSlotNames ()
	{
		Install (false);
		Launch.Do ("send MenuSystem OnCastleSelect 0", "wait 3");
		List<int> counts = new List<int> ();
		// Counts each death: the counter goes 1 to 5, and on the sixth the interstitial shows and
		// the counter drops to 0.
		for (int i = 0; i < 6; i++) {
			Die ();
			counts.Add (Global.deathCounterShowAd);
			if (i < 5) {
				Assert.True (VmaxAdManager.isInterstialAvailable);
				Launch.Do ("send MenuSystem OnClickRetryButton", "wait 3");
			}
		}
		Assert.Equal (new[] { 1, 2, 3, 4, 5, 0 }, counts);
		Assert.False (VmaxAdManager.isInterstialAvailable);		// shown, not yet cached again
		Assert.Equal (6, Global.deathCounterForInterstitialSlot);
	}

	[Fact]
	public void NoInterstitialWhenAdsAreRemovedOrAfterARevive ()
	{
		// Writes the ad-free flag through the game's own save before the relaunch.
		Install (false, () => { Global.isAdFree = true; Global.SaveGamePlayerPrefs (); });
		Assert.False (VmaxAdManager.isInterstialAvailable);
		// Already at 5, so the next death would reach the interstitial if ads were on.
		Global.deathCounterShowAd = 5;
		Launch.Do ("send MenuSystem OnCastleSelect 0", "wait 3");
		Die ();
		Assert.Equal (0, Global.deathCounterForInterstitialSlot);

		Install (false);
		Global.deathCounterShowAd = 5;
		Launch.Do ("send MenuSystem OnCastleSelect 0", "wait 3");
		// A score of 9 is enough for the revive offer.
		Global.currentScore = 9;				// enough for the revive offer
		Die ();
		Assert.Equal (StateID.WatchVideoState, State);
		Launch.Do ("send MenuSystem OnClickWatchVideo", "wait 1");
		Assert.Equal (StateID.InGameMenuState, State);
		Die ();
		// Declining the revive leads to the death menu with no interstitial shown: one is still
		// cached and both counters are 0.
		Launch.Do ("send MenuSystem OnClickNoThanks", "wait 0.1");
		Assert.Equal (StateID.DeathMenuState, State);
		Assert.True (VmaxAdManager.isInterstialAvailable);
		Assert.Equal (0, Global.deathCounterShowAd);
		Assert.Equal (0, Global.deathCounterForInterstitialSlot);
	}

	// ---- 6. purchases ----

	[Fact]
	public void BuyingALockedLocationOpensItOnlyWhenPaid ()
	{
		Install (false);
		LevelSelection map = MenuSystem.instance.GetComponent<LevelSelection> ();
		// Without a paying store, the buy leaves level 2 locked.
		Launch.Do ("send MenuSystem OnCastleSelect 1", "send MenuSystem OnClickLevelBuy", "wait 0.5");
		Assert.False (Global.isPurchasedLevel2);
		Assert.True (map.lockImageGameObject [0].activeSelf);

		Billing.Store.pays = true;
		Launch.Do ("send MenuSystem OnClickLevelBuy", "wait 0.5");
		Assert.True (Global.isPurchasedLevel2);
		Assert.False (map.lockImageGameObject [0].activeSelf);
		Assert.True (map.unlockedLevelsSprite [0].activeSelf);
		Assert.False (map.levelInfoPopup.activeSelf);

		// Once bought, picking the castle enters the game with levelID 1.
		Launch.Do ("send MenuSystem OnCastleSelect 1", "wait 3");
		Assert.Equal (StateID.InGameMenuState, State);
		Assert.Equal (1, Global.levelID);
	}

	[Fact]
	public void IapButtonGreysOutOnceAdsAreRemoved ()
	{
		Install (false);
		IAPButton button = Get<IAPButton> ();
		Assert.True (button.iapButton.interactable);

		// With ads removed before the relaunch, the button is disabled and its image takes
		// imgColor.
		Install (false, () => { Global.isAdFree = true; Global.SaveGamePlayerPrefs (); });
		button = Get<IAPButton> ();
		Assert.False (button.iapButton.interactable);
		Assert.Equal (button.imgColor, button.btnImg.color);
	}
}
