/*
 * Checks platform-facing behaviour through the Launch harness: the Android permission chain driven
 * by plug-in callbacks, the settings popup's version and sound buttons, the back key's popup order
 * and exit toast, the rate-us popup and its saved flags, sharing, the main menu's online and
 * offline buttons, the FixedRatio camera rect and the per-second session counters. Some tests
 * change process-wide values (operating system string, screen size, listener pause); each is
 * captured when the instance is built and restored in Dispose. Java calls are read back from
 * AndroidJavaObject.Calls by class and method name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>Permissions, settings and sound, help and the back key, rate us, share, the main menu, screen ratio, session time.</summary>
public class PlatformTests : IDisposable
{
	/// <summary>
	/// An operating-system string at API level 24, which makes the permission chain run; the
	/// default string makes it skip, as the below-23 test shows.
	/// </summary>
	const string Api24 = "Android OS 7.0 / API-24 (NRD90M)";
	/// <summary>
	/// Captured per test instance so Dispose can restore the OS string and screen size changed by a
	/// test.
	/// </summary>
	readonly string os = SystemInfo.operatingSystem;
	readonly int width = Screen.width, height = Screen.height;

	public PlatformTests()
	{
		// Starts each test with no recorded URLs, so the Single, Empty and Last checks on opened
		// URLs see only this test's.
		Application.openedURLs.Clear();
	}

	public void Dispose()
	{
		// The stand-in device is the process's, not the install's: put it back for the other tests.
		SystemInfo.operatingSystem = os;
		Screen.width = width;
		Screen.height = height;
		AudioListener.pause = false;
	}

	static LevelSelection Map => MenuSystem.instance.GetComponent<LevelSelection>();
	static MainMenuState MainMenu => MenuSystem.instance.GetComponent<MainMenuState>();
	static GameObject PermissionPopup => ServerDataHandler.instance.permissionPopup;

	/// <summary>
	/// Status and Request build commands that deliver an answer of the form "PERMISSION:RESULT" to
	/// the granter's status callback and request callback respectively.
	/// </summary>
	static string Status(string answer) => "send NukePermissionGranter permissionRequestStatusCallbackInternal " + answer;
	static string Request(string answer) => "send NukePermissionGranter permissionRequestCallbackInternal " + answer;

	/// <summary>The permissions (0 write storage, 1 phone state, 2 location) passed to the plug-in's method, in order.</summary>
	static int[] Asked(string method) =>
		AndroidJavaObject.Calls.Where(c => c.className == "com.solvalor.android.PermissionManager" && c.method == method).Select(c => (int)c.args[1]).ToArray();

	/// <summary>
	/// The argument arrays of every recorded Java call with this method name, of any class, in call
	/// order.
	/// </summary>
	static object[][] Java(string method) => AndroidJavaObject.Calls.Where(c => c.method == method).Select(c => c.args).ToArray();

	// ---- 1. permissions ----

	[Fact]
	public void PermissionsAreAskedInTurnAndLoadingWaitsUntilAllAreResolved()
	{
		// With API 24 the chain asks the status of storage, phone state and location in turn, each
		// after the previous answer; with location unanswered loading still waits in ParserScene
		// four seconds later.
		SystemInfo.operatingSystem = Api24;
		Launch.Fresh();
		Launch.Do("wait 0.1", Status("WRITE_EXTERNAL_STORAGE:PERMISSION_GRANTED"), Status("READ_PHONE_STATE:PERMISSION_GRANTED"), "wait 4");
		Assert.Equal(new[] { 0, 1, 2 }, Asked("getPermissionStatus"));
		Assert.StartsWith("scene: ParserScene", Launch.Do("show"));

		Launch.Do(Status("ACCESS_FINE_LOCATION:PERMISSION_GRANTED"), "wait 12");
		Assert.StartsWith("scene: LandscapeScene  state: LevelSelectionState", Launch.Do("show"));
	}

	[Fact]
	public void ADeniedPermissionShowsThePopupAndClosingItRequestsEachInTurn()
	{
		SystemInfo.operatingSystem = Api24;
		Launch.Fresh();
		// A denied storage status stops the chain and shows the permission popup; loading holds in
		// ParserScene for the whole twelve seconds.
		Launch.Do("wait 0.1", Status("WRITE_EXTERNAL_STORAGE:PERMISSION_DENIED"), "wait 12");
		string screen = Launch.Do("show");
		Assert.StartsWith("scene: ParserScene", screen);
		Assert.Contains("\nServerDataHandler.permissionPopup", screen);

		// Closing the popup requests the permissions one by one: don't-ask-denied sets the
		// never-ask mark without granting, and a denied location keeps showPermissionPopup set,
		// yet loading still finishes once all three are answered.
		Launch.Do("send ServerDataHandler OnClickPermissionPopupClose",
			Request("WRITE_EXTERNAL_STORAGE:PERMISSION_DONT_ASK_DENIED"), Request("READ_PHONE_STATE:PERMISSION_GRANTED"),
			Request("ACCESS_FINE_LOCATION:PERMISSION_DENIED"));
		Assert.Equal(new[] { 0, 1, 2 }, Asked("grantPermission"));
		Assert.True(NukePermissionGranter.isNeverAskWriteExternalStoragePermission);
		Assert.False(NukePermissionGranter.isGrantedWriteExternalStoragePermission);
		Assert.True(NukePermissionGranter.isGrantedReadPhoneStatePermission);
		Assert.False(NukePermissionGranter.isGrantedAccessFineLocationPermission);
		Assert.True(NukePermissionGranter.showPermissionPopup);
		Assert.StartsWith("scene: LandscapeScene", Launch.Do("wait 12", "show"));
	}

	[Fact]
	public void GrantedAndNeverAskPermissionsAreNotAskedAgainAndABlockedOneShowsThePopupOnlyWithoutNeverAsk()
	{
		SystemInfo.operatingSystem = Api24;
		Launch.Fresh();
		// Saved before relaunch, a never-ask storage mark and a granted phone state leave only
		// location (2) to query.
		NukePermissionGranter.isNeverAskWriteExternalStoragePermission = true;
		NukePermissionGranter.isGrantedReadPhoneStatePermission = true;
		PlayerPrefs.Save();
		Launch.Relaunch();

		Launch.Do("wait 0.1");
		Assert.Equal(new[] { 2 }, Asked("getPermissionStatus"));
		// A blocked answer shows no popup for storage, which carries the never-ask mark, but does
		// for location, which does not.
		Launch.Do(Status("WRITE_EXTERNAL_STORAGE:PERMISSION_BLOCKED"));
		Assert.False(PermissionPopup.activeSelf);
		Launch.Do(Status("ACCESS_FINE_LOCATION:PERMISSION_BLOCKED"));
		Assert.True(PermissionPopup.activeSelf);

		// Granted in the phone's settings: the plug-in says so, the never-ask mark goes and the
		// chain asks for the next one.
		Launch.Do(Request("ALREADY_GRANTED:PERMISSION_GRANTED:WRITE_EXTERNAL_STORAGE"));
		Assert.True(NukePermissionGranter.isGrantedWriteExternalStoragePermission);
		Assert.False(NukePermissionGranter.isNeverAskWriteExternalStoragePermission);
		Assert.Equal(new[] { 1 }, Asked("grantPermission"));
	}

	[Fact]
	public void BelowApi23OrOnTheLowestVersionAnswerAllPermissionsAreGranted()
	{
		// With the default OS string no status is queried and all three flags are set at once.
		Launch.Fresh();
		Launch.Do("wait 0.1");
		Assert.Empty(Asked("getPermissionStatus"));
		Assert.True(NukePermissionGranter.isGrantedWriteExternalStoragePermission && NukePermissionGranter.isGrantedReadPhoneStatePermission
			&& NukePermissionGranter.isGrantedAccessFineLocationPermission);

		SystemInfo.operatingSystem = Api24;
		Launch.Fresh();
		// On API 24 a LOWEST_VERSION answer also ends the chain as granted, and loading completes.
		Launch.Do("wait 0.1", Request("LOWEST_VERSION:PERMISSION_GRANTED"), "wait 12");
		Assert.StartsWith("scene: LandscapeScene", Launch.Do("show"));
	}

	// ---- 2. settings and sound ----

	[Fact]
	public void SettingsShowTheVersionAndTheSoundButtonsSwitchSoundOffAndOn()
	{
		Launch.Fresh();
		// With energy off the version text has no bucket suffix.
		Launch.Do("wait 12", "send MenuSystem OnSettingClick");
		Assert.True(Map.settingPopup.activeSelf);
		Assert.Equal("V2.14", Map.settingsMenuVersionNumber.text);

		// The map's sound button turns sound off everywhere: the global flag, the audio listener's
		// pause and both off buttons.
		Launch.Do("send MenuSystem LevelSelection.OnClickSoundButton");
		Assert.False(Global.sound);
		Assert.True(AudioListener.pause);
		Assert.True(Map.soundButtonOff.activeSelf && Map.soundButtonOff2.activeSelf && !Map.soundButtonOn.activeSelf);

		// Clearing the clip first proves that switching sound back on assigns the menu music
		// again.
		SoundManager.instance.bgSoundSrc.clip = null;
		Launch.Do("send MenuSystem LevelSelection.OnClickSoundButton");
		Assert.True(Global.sound);
		Assert.False(AudioListener.pause);
		Assert.True(Map.soundButtonOn.activeSelf && !Map.soundButtonOff.activeSelf);
		Assert.Same(SoundManager.instance.audioClips[(int)SoundState.MENU_BG], SoundManager.instance.bgSoundSrc.clip);

		// The main menu's own sound button toggles the same global flag; closing settings then
		// hides the popup.
		Launch.Do("send MenuSystem MainMenuState.OnClickSoundButton");
		Assert.False(Global.sound);
		Assert.True(MainMenu.soundButtonOff.activeSelf && !MainMenu.soundButtonOn.activeSelf);
		Launch.Do("send MenuSystem MainMenuState.OnClickSoundButton", "send MenuSystem OnSettingClose");
		Assert.True(Global.sound && MainMenu.soundButtonOn.activeSelf);
		Assert.False(Map.settingPopup.activeSelf);
	}

	[Fact]
	public void WithEnergyOnTheVersionCarriesTheBucketAndThePlusButtonHidesWhileSettingsShow()
	{
		Launch.Fresh();
		Global.isEnergyEnabled = true;
		Launch.Do("wait 12", "send MenuSystem OnSettingClick");
		// With energy on the bucket letter is appended: "V2.14" plus "A".
		Assert.Equal("V2.14A", Map.settingsMenuVersionNumber.text);
		// The energy plus button is hidden while settings are open and shown again when they
		// close.
		Assert.False(EnergySystem.instance.plusButtonEnabled.activeSelf);
		Launch.Do("send MenuSystem OnSettingClose");
		Assert.True(EnergySystem.instance.plusButtonEnabled.activeSelf);
	}

	[Fact]
	public void SoundBackOnTheDeathMenuPlaysTheFightMusicAndTheGameOverLoop()
	{
		Launch.Fresh();
		Launch.Do("wait 12", "send MenuSystem OnCastleSelect 0", "wait 3", "send AIHandler GameOver 0", "wait 3",
			"send MenuSystem LevelSelection.OnClickSoundButton");
		Assert.Equal(StateID.DeathMenuState, MenuSystem.instance.CurrentStateID);
		SoundManager sound = SoundManager.instance;
		// Both clips are cleared so that switching sound on in DeathMenuState must assign the
		// in-game music and the game-over loop.
		sound.bgSoundSrc.clip = sound.inGameDeathLoop.clip = null;
		Launch.Do("send MenuSystem LevelSelection.OnClickSoundButton");
		Assert.Same(sound.audioClips[(int)SoundState.IN_GAME_BG], sound.bgSoundSrc.clip);
		Assert.Same(sound.audioClips[(int)SoundState.GAME_OVER_LOOP], sound.inGameDeathLoop.clip);
	}

	// ---- 3. help and the back key ----

	[Fact]
	public void TheBackKeyClosesTheTopmostPopupThenAsksAgainAndQuitsSavingTheSessionTime()
	{
		Launch.Fresh();
		// Opens three popups at once: help for location 0, the level info for location 1, and
		// settings.
		Launch.Do("wait 12", "send MenuSystem ShowHelp 0", "send MenuSystem OnCastleSelect 1", "send MenuSystem OnSettingClick");
		Assert.True(Map.onBoardingScreen[0].activeSelf && Map.levelInfoPopup.activeSelf && Map.settingPopup.activeSelf);

		// Each Escape closes only the topmost popup, help first, then level info, then settings;
		// no toast appears while a popup was closed.
		Launch.Do("key Escape");
		Assert.False(Map.onBoardingScreen[0].activeSelf);
		Assert.True(Map.levelInfoPopup.activeSelf);
		Launch.Do("key Escape");
		Assert.False(Map.levelInfoPopup.activeSelf);
		Assert.True(Map.settingPopup.activeSelf);
		Launch.Do("key Escape");
		Assert.False(Map.settingPopup.activeSelf);
		Assert.Empty(Java("showToast"));

		// With nothing left open, Escape shows the exit toast; a second press 1.5 s later quits
		// and cancels the toast.
		Launch.Do("key Escape");
		Assert.Equal(new object[] { "Press Again to exit", true }, Java("showToast").Single());
		Launch.Do("wait 1.5", "key Escape");
		Assert.True(Engine.quit);
		Assert.Single(Java("cancelToast"));
		// The quit time is kept; on the next launch the saved session duration matches it to three
		// decimal places.
		float quitAt = Time.realtimeSinceStartup;

		Launch.Relaunch();
		Assert.Equal(quitAt, Global.SessionDurationForFlurry, 3);
	}

	[Fact]
	public void ASecondBackPressAfterTwoSecondsShowsTheToastAgain()
	{
		Launch.Fresh();
		// 2.1 s between presses is past the window, so the second press shows the toast again
		// instead of quitting.
		Launch.Do("wait 12", "key Escape", "wait 2.1", "key Escape");
		Assert.False(Engine.quit);
		Assert.Equal(2, Java("showToast").Length);
	}

	[Fact]
	public void EachLocationsHelpOpensItsOwnScreenAndCloseShutsIt()
	{
		Launch.Fresh();
		// Help 2 shows only the third onboarding screen and records the button name for analytics.
		Launch.Do("wait 12", "send MenuSystem ShowHelp 2");
		Assert.Equal(new[] { false, false, true }, Map.onBoardingScreen.Select(s => s.activeSelf));
		Assert.Equal("worldmap_dragonburp_help", Global.buttonClicked);
		Launch.Do("send MenuSystem OnHelpCloseButton");
		Assert.DoesNotContain(Map.onBoardingScreen, s => s.activeSelf);
	}

	// ---- 4. rate us ----

	[Fact]
	public void RateUsShowsOnTheDeathMenuOnceDueAndTheBackKeyClosesIt()
	{
		Launch.Fresh();
		// A 30-second fight makes the rating pitch due: it shows on the death menu, its event is
		// sent, and afterwards the pitch counter is below the interval.
		Launch.Do("wait 12", "send MenuSystem OnCastleSelect 0", "wait 30", "send AIHandler GameOver 0", "wait 3");
		Assert.Equal(StateID.DeathMenuState, MenuSystem.instance.CurrentStateID);
		Assert.True(RateUs.instance.rateUsPopup.activeSelf);
		Assert.Contains(FlurryAnalytics.events, e => e.name == "misc_ratingpitch_shown");
		Assert.True(Global.GameDurationForRatingPitch < Global.ratingPopUpTimeInterval);

		// Escape closes only the rate-us popup; the state stays on the death menu.
		Launch.Do("key Escape");
		Assert.False(RateUs.instance.rateUsPopup.activeSelf);
		Assert.Equal(StateID.DeathMenuState, MenuSystem.instance.CurrentStateID);
	}

	[Fact]
	public void RateUsIsNotShownBeforeItIsDue()
	{
		Launch.Fresh();
		// After a 3-second fight the pitch is not yet due.
		Launch.Do("wait 12", "send MenuSystem OnCastleSelect 0", "wait 3", "send AIHandler GameOver 0", "wait 3");
		Assert.Equal(StateID.DeathMenuState, MenuSystem.instance.CurrentStateID);
		Assert.False(RateUs.instance.rateUsPopup.activeSelf);
	}

	[Fact]
	public void LowStarsOpenTheFeedbackMailAndHighStarsTheStorePageOnceForGood()
	{
		Launch.Fresh();
		// Two stars open a mail link and close the popup within 0.3 s.
		Launch.Do("wait 12", "send RateUs EnableRateUsPopup", "send RateUs ClickedOnStar 2", "wait 0.3");
		Assert.False(RateUs.instance.rateUsPopup.activeSelf);
		Assert.StartsWith("mailto:", Application.openedURLs.Single());

		// Four stars light the first four gold stars, open the store page and close the popup;
		// after a relaunch the popup no longer opens.
		Launch.Do("send RateUs EnableRateUsPopup", "send RateUs ClickedOnStar 4", "wait 0.3");
		Assert.Equal(new[] { true, true, true, true, false }, RateUs.instance.GoldStars.Select(s => s.activeSelf));
		Assert.Equal(Global.GameURL, Application.openedURLs.Last());
		Assert.False(RateUs.instance.rateUsPopup.activeSelf);

		Launch.Do("quit");
		Launch.Relaunch();
		Launch.Do("wait 12", "send RateUs EnableRateUsPopup");
		Assert.False(RateUs.instance.rateUsPopup.activeSelf);
	}

	[Fact]
	public void NeverAndMaybeLaterCloseThePopupAndNeverIsKept()
	{
		Launch.Fresh();
		// Maybe later only closes the popup; never also saves neverClicked, after which the popup
		// does not open.
		Launch.Do("wait 12", "send RateUs EnableRateUsPopup", "send RateUs MayBeLaterClicked");
		Assert.False(RateUs.instance.rateUsPopup.activeSelf);
		Assert.False(PlayerPrefsX.GetBool("neverClicked", false));
		Launch.Do("send RateUs EnableRateUsPopup", "send RateUs NeverClicked");
		Assert.False(RateUs.instance.rateUsPopup.activeSelf);
		Assert.True(PlayerPrefsX.GetBool("neverClicked", false));
		Launch.Do("send RateUs EnableRateUsPopup");
		Assert.False(RateUs.instance.rateUsPopup.activeSelf);
	}

	[Fact]
	public void TheShownFlagResetsOnANewDayOnly()
	{
		Launch.Fresh();
		// The shown date is written in the invariant culture: with today's date the flag survives
		// the launch, with yesterday's it is cleared.
		PlayerPrefsX.SetBool("RateUsPopupShown", true);
		PlayerPrefs.SetString("RateUsPopupShownDate", DateTime.Now.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
		Launch.Relaunch();
		Launch.Do("wait 12");
		Assert.True(PlayerPrefsX.GetBool("RateUsPopupShown", false));

		PlayerPrefs.SetString("RateUsPopupShownDate", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
		Launch.Relaunch();
		Launch.Do("wait 12");
		Assert.False(PlayerPrefsX.GetBool("RateUsPopupShown", true));
	}

	// ---- 5. share ----

	[Fact]
	public void ShareSendsTheBestScoreToThePhonesShareSheet()
	{
		Launch.Fresh();
		// The share text ends with the best score, passed as the second argument of putExtra; one
		// activity is started and the share event is sent.
		Global.SOLVALORST = 120;
		Launch.Do("wait 12", "send MenuSystem OnClickIntentShare");
		Assert.EndsWith(" is 120. Can you beat it?", (string)Java("putExtra").Single()[1]);
		Assert.Single(Java("startActivity"));
		Assert.Contains(FlurryAnalytics.events, e => e.name == "viral_intent_share");
	}

	// ---- 6. main menu ----

	[Fact]
	public void MainMenuStartsTheMapAndOpensMoreGamesLeaderboardsAndAchievements()
	{
		Launch.Fresh();
		// Of these clicks only one opens a URL, Global.url; the leaderboard and achievement
		// screens appear as Social log lines after half a second each.
		string log = Launch.Logged("wait 12", "send MenuSystem OnClickStartGame", "send MenuSystem OnClickStoreButton", "send MenuSystem OnClickMoreGame",
			"send MenuSystem MainMenuState.OnClickLeaderboardButton", "wait 0.5", "send MenuSystem MainMenuState.OnClickAchievementButton", "wait 0.5");
		Assert.Equal(StateID.LevelSelectionState, MenuSystem.instance.CurrentStateID);
		Assert.Equal("mainscreen_play", Global.buttonClicked);
		Assert.Equal(new[] { Global.url }, Application.openedURLs);
		Assert.False(MainMenu.NoInternetConnectionPopup.activeSelf);
		Assert.Contains("[Social] ShowLeaderboardUI", log);
		Assert.Contains("[Social] ShowAchievementsUI", log);
	}

	[Fact]
	public void OfflineTheMainMenuShowsTheNoInternetPopupForASecond()
	{
		Launch.Fresh(online: false);
		// Offline, the store button shows the no-internet popup, gone after 1.1 s.
		Launch.Do("wait 12", "send MenuSystem OnClickStoreButton");
		Assert.True(MainMenu.NoInternetConnectionPopup.activeSelf);
		Launch.Do("wait 1.1");
		Assert.False(MainMenu.NoInternetConnectionPopup.activeSelf);

		// Offline the other buttons open nothing and reach no Social call; store, more games and
		// leaderboard each send one no-internet event, three in all.
		string log = Launch.Logged("send MenuSystem OnClickMoreGame", "send MenuSystem MainMenuState.OnClickLeaderboardButton", "wait 0.5");
		Assert.Empty(Application.openedURLs);
		Assert.DoesNotContain("[Social]", log);
		Assert.Equal(3, FlurryAnalytics.events.Count(e => e.name == "misc_nointernet"));
	}

	// ---- 7. screen ratio ----

	[Fact]
	public void A4To3ScreenGetsTheCameraRectOfItsRatio()
	{
		// 1024x768 is landscape, so the height fraction applies: a rect of full width and 0.745
		// height.
		Screen.width = 1024;
		Screen.height = 768;
		Launch.Fresh();
		Launch.Do("wait 12");
		Assert.Equal(new Rect(0f, 0f, 1f, 0.745f), Engine.Find("FixedRatio").GetComponent<FixedRatio>().mainCamera.rect);
	}

	[Fact]
	public void EachListedRatioHasItsCameraRectAndOthersLeaveItAsItWas()
	{
		Launch.Fresh();
		Launch.Do("wait 12");
		Camera camera = Engine.Find("FixedRatio").GetComponent<FixedRatio>().mainCamera;
		Rect before = new Rect(0.1f, 0.2f, 0.3f, 0.4f);
		// Portrait example: 480x720 gives x = (480/720 / 0.5625 - 1) / 2 ≈ 0.093 and width 0.84; a
		// size of -1 marks sizes expected to leave the rect unchanged.
		var table = new (int w, int h, float size)[] {
			// portrait: the width fraction, shifted by half the excess over 9:16
			(480, 720, 0.84f), (1000, 1600, 0.89f), (720, 1280, 0.99f), (768, 1024, 0.75f), (740, 1000, 0.75f),
			(740, 1280, 0.95f), (600, 1000, 0.93f), (590, 1000, 0.93f), (500, 1000, -1f),
			// landscape: the height fraction
			(1200, 800, 0.845f), (1505, 1000, 0.845f), (1280, 800, 0.9f), (1590, 1000, 0.9f), (1280, 720, 1f),
			(1024, 768, 0.745f), (1707, 1000, 0.95f), (1000, 600, 0.94f), (2000, 1000, -1f), (1000, 1000, -1f) };
		foreach (var (w, h, size) in table)
		{
			Screen.width = w;
			Screen.height = h;
			// The rect is reset before each rerun of Start so an unchanged case is detectable.
			camera.rect = before;
			Launch.Do("send FixedRatio Start");
			Rect expected = size < 0 ? before
				: w < h ? new Rect(((float)w / h / (9f / 16f) - 1f) / 2, 0f, size, 1f) : new Rect(0f, 0f, 1f, size);
			// Rect.Equals compares exactly; the message names the failing size and the rect found.
			Assert.True(expected.Equals(camera.rect), w + "x" + h + ": " + camera.rect);
		}
	}

	// ---- 8. session time ----

	[Fact]
	public void PlayTimeCountsWholeSecondsAndFrameRateSamples()
	{
		Launch.Fresh();
		Launch.Do("wait 12");
		// Counters are sampled after loading; ten more seconds add 9 or 10 whole seconds, the same
		// to the session and to the rating-pitch time, and one frame-rate sample per second.
		int session = Global.SessionDuration, pitch = Global.GameDurationForRatingPitch, samples = Global.fpsCounter;
		Launch.Do("wait 10");
		Assert.InRange(Global.SessionDuration - session, 9, 10);
		Assert.Equal(Global.SessionDuration - session, Global.GameDurationForRatingPitch - pitch);
		Assert.InRange(Global.fpsCounter - samples, 9, 10);
		// 30 frames a second, plus the frame that closes each window.
		Assert.InRange(Global.minFPS, 30, 32);
		Assert.InRange(Global.maxFPS, Global.minFPS, 32);
		// The average frame rate, total over samples, must lie between the recorded minimum and
		// maximum.
		Assert.InRange((float)Global.totalFPS / Global.fpsCounter, Global.minFPS, Global.maxFPS);
	}
}
