/*
 * Exercises mission progress and what follows from it: counters fed by CheckMission calls in
 * fights, encrypted per-location completion flags, ranks and their head sprites, the item and rank
 * popups, the mission and statistics screens, the revive hint, achievements and their platform
 * reports, sign-in, and analytics events. The helpers wrap harness commands: Fight enters a
 * location, Kills repeats a CheckMission call, Home leaves a fight through the pause menu and
 * SaveFlags writes completion flags that the next scene load reads. Tests reach most states by
 * playing these commands and set Global or MissionHandler fields directly where a long run would
 * be needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// Missions, ranks, the item-unlocked flow, the mission and statistics screens, the revive hint,
/// achievements, Google Play, Game Center and analytics. A kill, dodge or survived wave in a fight
/// is the call the fight makes for it: `send MissionHandler CheckMission N` (N the attack number,
/// -1 for a survived wave).
/// </summary>
public class ProgressTests
{
	static MissionHandler Missions { get { return MissionHandler.instance; } }

	/// <summary>
	/// Selects the location on the map and waits four seconds for the fight.
	/// </summary>
	static void Fight (int location)
	{
		Launch.Do ("send MenuSystem OnCastleSelect " + location, "wait 4");
	}

	/// <summary>
	/// Sends count identical CheckMission calls in one Do; -1 counts a survived wave.
	/// </summary>
	static void Kills (int aiNumber, int count)
	{
		Launch.Do (Enumerable.Repeat ("send MissionHandler CheckMission " + aiNumber, count).ToArray ());
	}

	static void Home ()
	{
		// Pauses, presses the pause menu's home button and waits a second for the map.
		Launch.Do ("send MenuSystem OnClickPauseGame", "send MenuSystem OnClickPauseHomeButton", "wait 1");
	}

	/// <summary>Saves the first n missions of each location as finished; the next scene load reads them.</summary>
	static void SaveFlags (int spear, int cannon = 0, int dragon = 0)
	{
		// Six missions per location; flags below n are saved true and the rest explicitly false,
		// so flags from an earlier call are overwritten.
		for (int i = 0; i < 6; i++) {
			PlayerPrefs.SetString ("spearFearMissionCompleted" + i, AESEncryption.EncryptBool (i < spear));
			PlayerPrefs.SetString ("cannonKaboomMissionCompleted" + i, AESEncryption.EncryptBool (i < cannon));
			PlayerPrefs.SetString ("dragonBurpMissionCompleted" + i, AESEncryption.EncryptBool (i < dragon));
		}
	}

	static void FreshWithEnergy ()
	{
		// The energy switch is saved and the game relaunched before the map loads with energy on.
		Launch.Fresh ();
		Global.isEnergyEnabled = true;
		PlayerPrefs.Save ();
		Launch.Relaunch ();
	}

	static Dictionary<string, string> Event (string name)
	{
		// The parameters of the latest event with this name; Last throws if there is none.
		return FlurryAnalytics.events.Last (e => e.name == name).parameters;
	}

	// ---- 1. missions ----

	[Fact]
	public void KillsFinishTheLocationsMissionAndTheNextBecomesCurrent ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		Fight (0);
		// Seven kills survive a quit and relaunch as TotalAll; thirteen more make 20, finishing
		// mission 0: the current mission becomes 1, the total resets to 0, the flag is saved and
		// energy rises by 2.
		Kills (0, 7);
		Launch.Do ("quit");
		Launch.Relaunch ();
		Launch.Do ("wait 12");
		Fight (0);
		Assert.Equal (7, Missions.TotalAll);
		int energy = EnergySystem.instance.EnergyPoints;
		Kills (0, 13);

		Assert.Equal (1, Missions.SpearFearCurrentMisssion);
		Assert.Equal (0, Missions.TotalAll);
		Assert.True (AESEncryption.DecryptBool (PlayerPrefs.GetString ("spearFearMissionCompleted0")));
		Assert.Equal (energy + 2, EnergySystem.instance.EnergyPoints);
		Assert.Equal ("mission01_neophyte", Event ("progression_mission_completed") ["mission_id"]);
		Assert.Contains ("MenuSystem.collectibleHudText: \"NEW ITEM FOUND\"", Launch.Do ("show"));
		// One mission per fight: the next one counts from the next scene load.
		Kills (0, 10);
		Assert.Equal (1, Missions.SpearFearCurrentMisssion);
		Home ();
		// Back on the map the next mission's text starts at 0/10.
		Assert.Contains ("MenuSystem.levelScreenMissionText: \"Defeat 10 spearmen in a single run. <color=#FF9A0EFF>0/10</color>\"", Launch.Do ("show"));
	}

	[Fact]
	public void SingleRunCountsStartOverEachRunWhileDodgesCarryOn ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		// With mission 0 done, nine spearman kills and one other attack leave the single-run count
		// at 9; a new fight starts it over.
		SaveFlags (1);
		Fight (0);
		Kills (0, 9);
		Kills (3, 1);
		Assert.Equal (9, Missions.singleRunSpearMan);
		Home ();
		Fight (0);
		Kills (1, 1);
		Assert.Equal (1, Missions.singleRunSpearMan);
		Assert.Equal (1, Missions.SpearFearCurrentMisssion);

		// With two missions done the dodge total carries across runs: two more dodges in the next
		// fight finish mission 2, and the total resets to 0.
		SaveFlags (2);
		Home ();
		Fight (0);
		Kills (2, 3);
		Kills (0, 1);
		Assert.Equal (6, Missions.DodgeCounterTotal);
		Home ();
		Fight (0);
		Kills (2, 2);
		Assert.Equal (3, Missions.SpearFearCurrentMisssion);
		Assert.Equal (0, Missions.DodgeCounterTotal);

		// The survive mission counts survived waves only.
		Home ();
		Fight (0);
		Kills (0, 5);
		// Five spearman kills add nothing to the survive mission; four waves reach 4 and the fifth
		// finishes it, making the current mission 4.
		Kills (-1, 4);
		Assert.Equal (4, Missions.waveSurviveCounter);
		Kills (-1, 1);
		Assert.Equal (4, Missions.SpearFearCurrentMisssion);
	}

	[Fact]
	public void ALocationsMissionsCountOnlyOnceTheEarlierLocationsAreDone ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		Global.levelsUnlocked [0] = true;
		// With only five spear missions done, cannon kills add to the location's total (5) but
		// mission 0 does not advance; after all six, five more finish it.
		Global.levelHighestScore [0] = (int)LevelSelection.minLevelScore [0];	// keeps location 1 open
		Global.SaveLevelHighScore ();
		SaveFlags (5);
		Fight (1);
		Kills (3, 5);
		Assert.Equal (0, Missions.CannonKaboomCurrentMisssion);
		Assert.Equal (5, Missions.TotalCannonKaboomCastelKills);

		SaveFlags (6);
		Home ();
		Fight (1);
		Kills (3, 5);
		Assert.Equal (1, Missions.CannonKaboomCurrentMisssion);
	}

	[Fact]
	public void SavedFlagsWithGapsRollBackToAPrefixAndTheRankFollows ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		// Saved flags with gaps: the five set spear flags become missions 0 to 4, with flag 5
		// saved false, and the three set cannon flags become missions 0 to 2, with flag 2 saved
		// true.
		bool[] spear = { true, false, true, true, true, true };
		bool[] cannon = { false, true, false, false, true, true };
		for (int i = 0; i < 6; i++) {
			PlayerPrefs.SetString ("spearFearMissionCompleted" + i, AESEncryption.EncryptBool (spear [i]));
			PlayerPrefs.SetString ("cannonKaboomMissionCompleted" + i, AESEncryption.EncryptBool (cannon [i]));
		}
		PlayerPrefs.Save ();
		Launch.Relaunch ();
		Launch.Do ("wait 12");

		Assert.Equal (5, Missions.SpearFearCurrentMisssion);
		Assert.Equal (3, Missions.CannonKaboomCurrentMisssion);
		Assert.Equal (3, Missions.PlayerRank);
		Assert.False (AESEncryption.DecryptBool (PlayerPrefs.GetString ("spearFearMissionCompleted5")));
		Assert.True (AESEncryption.DecryptBool (PlayerPrefs.GetString ("cannonKaboomMissionCompleted2")));
	}

	// ---- 2. ranks ----

	[Fact]
	public void TheThirdMissionOfALocationRaisesTheRank ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		SaveFlags (2);
		Fight (0);
		// The fifth dodge finishes the third spear mission, raising the rank to 1, shown as "2/3",
		// and marking a helmet upgrade.
		Kills (2, 5);
		Assert.Equal (1, Missions.PlayerRank);
		Assert.True (Missions.IsHelmetUpgrade);
		Launch.Do ("send AIHandler GameOver 0", "wait 2");
		Assert.Contains ("MenuSystem.playerRankTextDeathMenu: \"2/3\"", Launch.Do ("show"));

		// The first popup click leads to the rank popup; after it the next fight shows rank-1 head
		// sprites and the upgrade particle, and the upgrade mark is cleared.
		Launch.Do ("send MenuSystem OnClickGameOverHomeButton", "wait 1", "send MenuSystem OnClickCollectiblePopup");
		Assert.Contains ("MenuSystem.collectibleText: \"RANK 2\"", Launch.Do ("show"));
		Launch.Do ("send MenuSystem OnClickCollectiblePopup", "wait 1", "send MenuSystem OnCastleSelect 0", "wait 1");
		Assert.Equal ("crown1", Missions.playerHead [0].crown.sprite.name);
		Assert.Equal ("leftFace1", Missions.playerHead [0].leftFace.sprite.name);
		Assert.True (InGameState.instance.helmetUpgradeParticle.activeSelf);
		Assert.False (Missions.IsHelmetUpgrade);
	}

	[Fact]
	public void TheRankTextCountsTowardsTheLocationsCap ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		MissionMenuState screen = MissionMenuState.instance;
		// The text is PlayerRank + 1 over the location's cap: location 2 caps at 7, 1 at 5, 0 at
		// 3; a rank past the cap shows the cap, so rank 4 reads 5/5 and 3/3.
		Missions.PlayerRank = 1;
		Global.levelID = 2;
		screen.SetPlayerRankText ();
		Assert.Equal ("2/7", screen.playerRankTextDeathMenu.text);
		Missions.PlayerRank = 4;
		screen.SetPlayerRankText ();
		Assert.Equal ("5/7", screen.playerRankTextInGame.text);
		Global.levelID = 1;
		screen.SetPlayerRankText ();
		Assert.Equal ("5/5", screen.playerRankTextDeathMenu.text);
		Global.levelID = 0;
		screen.SetPlayerRankText ();
		Assert.Equal ("3/3", screen.playerRankTextDeathMenu.text);
	}

	// ---- 3. the item-unlocked flow ----

	[Fact]
	public void OnTheMapTheItemPopupGivesItsEnergyAndThenShowsTheRankUp ()
	{
		FreshWithEnergy ();
		Launch.Do ("wait 12");
		SaveFlags (2);
		Fight (0);
		Kills (2, 5);
		Assert.Equal ("item03_leather_boots", Event ("progression_newitem_found") ["item_id"]);	// the third mission's item
		// Energy counted after the mission's reward; on the map the HUD still shows 2 less until
		// the item popup is clicked, and the click adds nothing to the stored points.
		int energy = EnergySystem.instance.EnergyPoints;
		Home ();
		string screen = Launch.Do ("show");
		Assert.Contains ("MenuSystem.itemUnlockPopup", screen);
		Assert.Contains ("MenuSystem.collectiblePopupEP: \"+2\"", screen);
		Assert.Contains ("EnergySystem.HUDEPText: \"" + (energy - 2) + "\"", screen);

		Launch.Do ("send MenuSystem OnClickCollectiblePopup", "wait 2");
		screen = Launch.Do ("show");
		Assert.Contains ("EnergySystem.HUDEPText: \"" + energy + "\"", screen);
		Assert.Contains ("MenuSystem.collectibleHudText: \"RANK UP\"", screen);
		Assert.Equal ("rank2_neophyte", Event ("progression_rank_unlocked") ["rank_id"]);
		Assert.Equal (energy, EnergySystem.instance.EnergyPoints);

		// Closing the rank popup returns to the map with the energy plus button showing.
		Launch.Do ("send MenuSystem OnClickCollectiblePopup");
		screen = Launch.Do ("show");
		Assert.DoesNotContain ("MenuSystem.itemUnlockPopup", screen);
		Assert.Contains ("MenuSystem.plusButton", screen);
		// The popup does not come back, and the next mission shows its own progress.
		Launch.Do ("send MenuSystem OnClickMissionButton", "send MenuSystem OnClickBackButton");
		screen = Launch.Do ("show");
		Assert.DoesNotContain ("MenuSystem.itemUnlockPopup", screen);
		Assert.Contains ("Survive for 5 Waves in a single game. <color=#FF9A0EFF>0/5</color>", screen);
	}

	[Fact]
	public void WithoutEnergyTheItemPopupClosesAtOnceAndTheNewLocationFollows ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		Fight (0);
		// Without energy twenty kills finish mission 0 and a score at the minimum opens location
		// 1; one click skips the item popup and shows the new-location popup.
		Kills (0, 20);
		Global.currentScore = (int)LevelSelection.minLevelScore [0];
		Launch.Do ("wait 0.1");
		Home ();
		Launch.Do ("send MenuSystem OnClickCollectiblePopup");
		string screen = Launch.Do ("show");
		Assert.DoesNotContain ("MenuSystem.itemUnlockPopup", screen);
		Assert.Contains ("MenuSystem.levelUnlockPopup", screen);
		Assert.DoesNotContain ("MenuSystem.plusButton", screen);
	}

	// ---- 4. the mission screen ----

	[Fact]
	public void TheMissionScreenShowsTheCollectiblesAndTheCurrentRank ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		// All spear missions and one cannon mission done: the map shows the second cannon mission,
		// and the progress popup sits under the second castle.
		SaveFlags (6, 1);
		PlayerPrefs.Save ();
		Launch.Relaunch ();
		Launch.Do ("wait 12");
		MissionMenuState screen = MissionMenuState.instance;
		Assert.Contains ("MenuSystem.levelScreenMissionText: \"Defeat 25 Cannoneers. <color=#FF9A0EFF>0/25</color>\"", Launch.Do ("show"));
		Assert.Same (screen.castel_2, screen.missionProgressPopup.parent);
		// Each collectible gets three named sprites so the one chosen can be read back by name.
		foreach (MissionCollectibles c in screen.missionCollectibles) {
			c.collectibleLockedSprite = c.collectible.sprite = new Sprite { name = "locked" };
			c.collectibleCurrentSprite = new Sprite { name = "current" };
			c.collectibleUnlockedSprite = new Sprite { name = "unlocked" };
		}
		Vector3 grid = screen.missionCollectibleGrid.localPosition;

		Launch.Do ("send MenuSystem OnClickMissionButton");
		string shown = Launch.Do ("show");
		Assert.StartsWith ("scene: LandscapeScene  state: MissionMenuState", shown);
		string[] sprites = screen.missionCollectibles.Select (c => c.collectible.sprite.name).ToArray ();
		// Seven finished missions show as unlocked, the eighth as current and the ninth as locked;
		// the grid moves up by 135.
		Assert.Equal ("unlocked unlocked unlocked unlocked unlocked unlocked unlocked current locked", string.Join (" ", sprites.Take (9)));
		Assert.Equal (grid.y + 135, screen.missionCollectibleGrid.localPosition.y);
		Assert.Contains ("MenuSystem.playerRankName: \"RANK 3\"", shown);
		Assert.Contains ("MenuSystem.currentMissionText[2]: \"Defeat 25 Cannoneers. <color=#FF9A0EFF>0/25</color>\"", shown);

		Launch.Do ("send MenuSystem OnClickBackButton");
		Assert.StartsWith ("scene: LandscapeScene  state: LevelSelectionState", Launch.Do ("show"));
	}

	// ---- 5. statistics ----

	[Fact]
	public void TheStatisticsScreenShowsTheCounters ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		Fight (0);
		// One fight at location 0 feeds the counters with attacks 0, 2, 3 and 5 and two survived
		// waves; revives and deaths are set directly before the screen is refreshed.
		Kills (0, 2);
		Kills (2, 1);
		Kills (3, 1);
		Kills (5, 1);
		Kills (-1, 2);
		Home ();
		Missions.TotalRevive = 3;
		Global.deathCounter = 4;
		Launch.Do ("send MenuSystem SetPlayerStatistics");
		string screen = Launch.Do ("show");
		Assert.Contains ("MenuSystem.totalKillsAllCastel: \"6\"", screen);
		Assert.Contains ("MenuSystem.totalSpearFearCastleKills: \"6\"", screen);
		Assert.Contains ("MenuSystem.totalSpearMenKillsAllCastel: \"2\"", screen);
		Assert.Contains ("MenuSystem.totalArrowDodgeAllCastel: \"2\"", screen);
		Assert.Contains ("MenuSystem.totalCannoneerKillsAllCastel: \"1\"", screen);
		Assert.Contains ("MenuSystem.highestDragonKillsInSingleRun: \"1\"", screen);
		Assert.Contains ("MenuSystem.highestWaveReachedAllCastel: \"2\"", screen);
		Assert.Contains ("MenuSystem.totalGameplayTimeAllCastel: \"00:00:04\"", screen);
		Assert.Contains ("MenuSystem.totalRevive: \"3\"", screen);
		Assert.Contains ("MenuSystem.totalDeathAllCastel: \"4\"", screen);
		Assert.Contains ("MenuSystem.playerCurrentRank: \"INITIATE\"", screen);

		Launch.Do ("send MenuSystem OnClickStatisticsCloseButton");
		Assert.DoesNotContain ("MenuSystem.statisticsScreen", Launch.Do ("show"));
	}

	[Fact]
	public void PlayTimeShowsWholeHours ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		// 90000 seconds is 25 hours, shown as "25:00:00" with no wrap at 24; rank 2 reads "RANK
		// 3".
		Missions.TotalGameplayTimeAllCastel = 90000;
		Missions.PlayerRank = 2;
		Launch.Do ("send MenuSystem SetPlayerStatistics");
		Assert.Equal ("25:00:00", MissionMenuState.instance.totalGameplayTimeAllCastel.text);
		Assert.Equal ("RANK 3", MissionMenuState.instance.playerCurrentRank.text);
	}

	// ---- 6. the revive screen's mission hint ----

	[Fact]
	public void TheReviveOfferTellsWhatIsLeftOfTheMission ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		Fight (0);
		// 14 of the first mission's 20 kills leave 6, and the game-over leads to the revive offer,
		// which states the 6 left.
		Kills (0, 14);
		Global.currentScore = 9;
		Launch.Do ("send AIHandler GameOver 0", "wait 2");
		string screen = Launch.Do ("show");
		Assert.StartsWith ("scene: LandscapeScene  state: WatchVideoState", screen);
		Assert.Contains ("MenuSystem.pitchText: \"ONLY 6 ENEMY LEFT\\nTO COMPLETE YOUR MISSION\"", screen);
		Assert.Contains (FlurryAnalytics.events, e => e.name == "pitch_revive_beat_mission");
	}

	[Fact]
	public void TheMissionHintNeedsProgressAndTheLocationsRank ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		Global.levelID = 0;
		// With no progress the hint is empty: difference 0 and the generic "ENEMY".
		Missions.MissionValue = 0;
		Missions.SetMissionTextForRevive ();
		Assert.Equal (0, WatchVideoState.instance.differenceInMissionValueOne);
		Assert.Equal ("ENEMY", WatchVideoState.instance.missionOneType);

		SaveFlags (1);
		Fight (0);
		// Mission 1 wants 10 spearmen in one run; four calls of attack 1 leave 6.
		Kills (1, 4);
		WatchVideoState revive = WatchVideoState.instance;
		Missions.SetMissionTextForRevive ();
		Assert.Equal (6, revive.differenceInMissionValueOne);
		Assert.Equal ("SPEARMAN", revive.missionOneType);

		// A later location's mission is hinted only once the rank has reached it.
		Global.levelID = 1;
		Missions.SetMissionTextForRevive ();
		Assert.Equal (0, revive.differenceInMissionValueOne);

		// A finished single-run mission leaves no count for the next one, whose progress starts
		// at the next run.
		SaveFlags (3);
		Home ();
		Fight (0);
		// Five waves finish mission 3, and the next mission has no count yet, so the hint is 0.
		Kills (-1, 5);
		Assert.Equal (4, Missions.SpearFearCurrentMisssion);
		Missions.SetMissionTextForRevive ();
		Assert.Equal (0, WatchVideoState.instance.differenceInMissionValueOne);

		// The second location's survive mission reads "waves".
		Launch.Do ("quit");
		SaveFlags (6, 5);
		PlayerPrefs.Save ();
		Launch.Relaunch ();
		Launch.Do ("wait 12");
		Missions.SetMissionTextForRevive ();
		Assert.Equal ("WAVE", WatchVideoState.instance.missionOneType);
	}

	// ---- 7. achievements ----

	[Fact]
	public void FiftyDeathsUnlockTheirAchievementOnce ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		// The fiftieth death unlocks achievement 9 once: its flag is saved, its id is reported at
		// 100 percent and the event is sent; the fifty-first adds neither.
		Global.deathCounter = 49;
		Fight (0);
		Launch.Do ("send AIHandler GameOver 0", "wait 2");
		Assert.True (AchievementManager.achivementCompletedUpdated [(int)Achivement.Die_50_times]);
		Assert.Equal (1, PlayerPrefs.GetInt ("achivementCompletedUpdated9"));
		Assert.Equal (("YOUR_ACHIEVEMENT_ID_10", 100.0), Social.reportedProgress.Single ());
		Assert.Equal ("ach10_die50", Event ("progression_achievement_unlocked") ["achievement_id"]);

		Launch.Do ("send MenuSystem OnClickGameOverHomeButton", "wait 1");
		Fight (0);
		Launch.Do ("send AIHandler GameOver 0", "wait 2");
		Assert.Equal (51, Global.deathCounter);
		Assert.Single (Social.reportedProgress);
		Assert.Single (FlurryAnalytics.events, e => e.name == "progression_achievement_unlocked");
	}

	[Fact]
	public void TheOldNineteenFlagSaveIsCarriedOverAndReportedAfterSignIn ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		// An old save: one character per achievement; flag 20 is already set under the new key.
		PlayerPrefs.SetString ("Achivements", "1010000000000000001");
		PlayerPrefs.SetInt ("achivementCompletedUpdated20", 1);
		PlayerPrefs.Save ();
		Launch.Relaunch ();
		Launch.Do ("wait 12");

		// After the relaunch the old key is gone, flags 0, 2, 18 and 20 are set and each is
		// reported under the id numbered one higher.
		Assert.False (PlayerPrefs.HasKey ("Achivements"));
		Assert.Equal (1, PlayerPrefs.GetInt ("achivementCompletedUpdated18"));
		Assert.Equal (new[] { 0, 2, 18, 20 }, Enumerable.Range (0, 24).Where (i => AchievementManager.achivementCompletedUpdated [i]));
		Assert.Equal (new[] { "YOUR_ACHIEVEMENT_ID_01", "YOUR_ACHIEVEMENT_ID_03", "YOUR_ACHIEVEMENT_ID_19", "YOUR_ACHIEVEMENT_ID_21" },
			Social.reportedProgress.Select (p => p.id));
	}

	// ---- 8. Google Play ----

	[Fact]
	public void TheMapsGooglePlayButtonsSignInAndOut ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		// Signed in at start, so the map shows the sign-out button; pressing it signs out.
		Assert.True (Social.localUser.authenticated);
		Assert.Contains ("MenuSystem.googlePlaySignOutButtons[0]", Launch.Do ("show"));

		Launch.Do ("send MenuSystem OnClickGooglePlayBtn");
		Assert.False (Social.localUser.authenticated);
		Assert.Contains ("MenuSystem.googlePlaySignInButtons[0]", Launch.Do ("show"));
		int best = (int)LevelSelection.minLevelScore [0];	// location 1's best counts only with location 0's
		Global.levelHighestScore [0] = best;
		Global.levelHighestScore [1] = 40;
		Global.SaveLevelHighScore ();
		Launch.Do ("quit");
		Launch.Relaunch ();
		Launch.Do ("wait 12");
		Assert.False (Social.localUser.authenticated);

		// The leaderboard button signs in again, opens the board and reports the saved best of
		// each location.
		string log = Launch.Logged ("send MenuSystem OnClickLeaderboardButton", "wait 0.5");
		Assert.True (Social.localUser.authenticated);
		Assert.Contains ("[Social] ShowLeaderboardUI", log);
		// `send` reaches the main menu's button of the same name too, whose second sign-in finds the
		// user signed in and reports again: each location's best is in the records.
		Assert.Equal (new[] { ((long)best, "LEADERBOARD_ID_1"), (40L, "LEADERBOARD_ID_2") }, Social.reportedScores.Distinct ());
		Assert.True (GooglePlayServices.checkAuthentication);
	}

	[Fact]
	public void AFailedSignInTurnsOffTheSignInAtStartAndOpensNoScreen ()
	{
		Launch.Fresh ();
		// A failed sign-in turns off the sign-in at start and opens no achievement screen; once
		// sign-in works, the button opens only achievements.
		Social.authenticateSucceeds = false;
		string log = Launch.Logged ("wait 12", "send MenuSystem OnClickAchievementButton", "wait 0.5");
		Assert.False (GooglePlayServices.checkAuthentication);
		Assert.DoesNotContain ("ShowAchievementsUI", log);

		Social.authenticateSucceeds = true;
		log = Launch.Logged ("send MenuSystem OnClickAchievementButton", "wait 0.5");
		Assert.Contains ("[Social] ShowAchievementsUI", log);
		Assert.DoesNotContain ("ShowLeaderboardUI", log);
	}

	[Fact]
	public void OffLineTheBoardButtonsShowTheNoInternetPopup ()
	{
		Launch.Fresh (online: false);
		// Offline the board button shows the popup with the location screen as the event's source;
		// it is gone after 1.5 s.
		Launch.Do ("wait 12", "send MenuSystem OnClickLeaderboardButton");
		Assert.Contains ("MenuSystem.noInternetConnectionPopup", Launch.Do ("show"));
		Assert.Equal ("locationscreen", Event ("misc_nointernet") ["source_screen"]);
		Launch.Do ("wait 1.5");
		Assert.DoesNotContain ("MenuSystem.noInternetConnectionPopup", Launch.Do ("show"));
	}

	// ---- 9. Game Center ----

	[Fact]
	public void GameCenterOpensItsScreensAndResetsLocallyFirst ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		// Achievement 3 is marked first; the reset clears the local flags, 3 and 23 among them, at
		// once, while the service reset is logged only after 0.3 s.
		AchievementManager.instance.AchivementDone (3);
		string log = Launch.Logged ("send iosGameCenter ResetAllAchievements");
		// The local flags are cleared and saved before the service's reset.
		Assert.Equal (0, PlayerPrefs.GetInt ("achivementCompletedUpdated3"));
		Assert.Equal (0, PlayerPrefs.GetInt ("achivementCompletedUpdated23"));
		Assert.DoesNotContain ("GameCenterPlatform.ResetAllAchievements", log);
		log = Launch.Logged ("wait 0.3");
		Assert.Contains ("[Social] GameCenterPlatform.ResetAllAchievements", log);
		Assert.Contains ("Reset done.", log);

		TextWriter console = Console.Out;
		StringWriter screens = new StringWriter ();
		// Console output is captured to read the Social log lines of the direct static calls, then
		// restored before asserting; carriage returns are stripped.
		Console.SetOut (screens);
		iosGameCenter.DisplayLeaderboard ();
		iosGameCenter.DisplayAchievment ();
		Console.SetOut (console);
		Assert.Equal ("[Social] ShowLeaderboardUI\n[Social] ShowAchievementsUI\n", screens.ToString ().Replace ("\r", ""));
	}

	// ---- 10. analytics ----

	[Fact]
	public void TheTopScoreIsTheFurthestOpenLocationsBest ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		// Two unlocked flags open location 2, so the top score is its 40, although location 1's
		// 150 is higher.
		Global.levelHighestScore = new[] { 70, 150, 40 };
		Global.levelsUnlocked = new[] { true, true };
		Assert.Equal (40, Param5.TopScore);
		Assert.Equal (40, Param9.TopScore);
	}

	[Fact]
	public void PausingAfterTheLastMissionShowsTheFinishedOne ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		// Spear and cannon done and five dragon missions done; sixty kills finish the last, making
		// the current mission 6, and the pause menu shows text 17 with the tick.
		SaveFlags (6, 6, 5);
		Global.levelHighestScore = new[] { 50, 100, 0 };
		Global.SaveLevelHighScore ();
		PlayerPrefs.Save ();
		Launch.Relaunch ();
		Launch.Do ("wait 12");
		Fight (2);
		Kills (0, 60);
		Assert.Equal (6, Missions.DragonBurpCurrentMisssion);
		Launch.Do ("send MenuSystem OnClickPauseGame");
		Assert.Equal (StateID.PauseMenuState, MenuSystem.instance.CurrentStateID);
		Assert.Equal (Missions.missionText [17, 0], MissionMenuState.instance.inGameMissionText.text);
		Assert.True (MissionMenuState.instance.tickCompleted.activeSelf);
	}

	[Fact]
	public void FirstTimeEventsAreSentOnceAcrossLaunches ()
	{
		Launch.Fresh ();
		Launch.Do ("wait 12");
		// First-time events go out once: the game load event, the progression screen event with
		// these four keys, and its saved flag; after a relaunch none is sent again.
		Assert.Single (FlurryAnalytics.events, e => e.name == "ftue_funnel_game_load");
		Assert.Equal (new[] { "udid", "session_count", "lifetime_session_time", "current_session_time" },
			Event ("ftue_funnel_progressionscreen_load").Keys);
		Assert.Equal (1, PlayerPrefs.GetInt ("ftueEventCalled7"));
		Launch.Do ("quit");
		Launch.Relaunch ();
		Launch.Do ("wait 12");

		// The relaunch records one session and the device id hashed by the game's own Md5Sum.
		Assert.Equal (FlurryClass.Md5Sum (SystemInfo.deviceUniqueIdentifier), FlurryAnalytics.userIds.Single ());
		Assert.Single (FlurryAnalytics.sessions);
		Assert.DoesNotContain (FlurryAnalytics.events, e => e.name.StartsWith ("ftue_funnel_"));
	}
}
