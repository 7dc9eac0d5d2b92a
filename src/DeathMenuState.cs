using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The game-over screen: the run's score and best, the friends around the player on the Facebook
/// board (or the local best without a login), replay and the way back to the location map. The
/// item and location unlock popups of a run are shown on the map, which calls back here.
/// </summary>
public class DeathMenuState : MenuState {

	public static DeathMenuState instance;

	public GameObject deathMenu;
	public Text scoreText;
	public Text bestScoreText;
	public GameObject newBestScore;

	// The three friends around the player on the game-over screen, filled from
	// App42LeaderBoard.gameOverUser; userLocalBestScore shows instead without them.
	public GameObject app42LeaderbordImage;
	public Text[] friendRankText;
	public Text[] friendNameText;
	public Text[] friendScoreText;
	public GameObject userLocalBestScore;

	public GameObject leaderbordPOpup;

	public GameObject itemUnlockPopup;
	public GameObject levelUnlockPopup;
	public Text levelUnlockText;
	public Text levelUnlockScoreText;
	public GameObject plusButton;
	public ParticleSystem missionParticle;

	public GameObject[] googlePlaySignInButtons;
	public GameObject[] googlePlaySignOutButtons;

	/// <summary>
	/// A location was unlocked in this run; the map shows its popup and clears this.
	/// </summary>
	public bool isLevelUnlocked { get; set; }

	static bool showApp42LeaderboardCalled;

	/// <summary>
	/// The leaderboard was asked for before the Facebook login; it opens once the login is done.
	/// </summary>
	public static bool isShowApp42LeaderboardCalled
	{
		get { return showApp42LeaderboardCalled; }
	}

	bool isCollectibleClaimed;
	bool isRankUpShown;

	void Awake ()
	{
		// Keeps Update from handling the back key outside this state.
		enabled = false;
		stateID = StateID.DeathMenuState;
		instance = this;
	}

	public override void OnEnter ()
	{
		enabled = true;
		deathMenu.SetActive (true);
		int bestScore = Global.levelHighestScore [Global.levelID];
		scoreText.text = string.Empty + Global.currentScore;
		bestScoreText.text = string.Empty + bestScore;
		newBestScore.SetActive (Global.beatenHighScoreThisGame);
		MissionMenuState.instance.SetPlayerRankText ();
		updateGooglePlayBtn ();
		if (FacebookManger.instance != null) {
			FacebookManger.instance.CheckFBButtonStatus ();
		}
		if (Global.isEnergyEnabled) {
			EnergySystem.instance.SetEnergyPoints ();
			EnergySystem.instance.healthLableHUD.SetActive (true);
		}

		// Coming back from the rank screen only shows the menu again: the run was counted on the
		// first entry.
		if (backID == StateID.MissionMenuState) {
			return;
		}

		Global.sourceScreen = "gameplay";
		Global.currentScreen = "game_over";
		showApp42LeaderboardCalled = false;
		Global.isRevived = false;

		// A death already counted by the revive offer is not counted twice.
		if (backID != StateID.WatchVideoState) {
			Global.deathCounter++;
		}
		if (Global.beatenHighScoreThisGame) {
			Global.beatHighScoreCounter++;
		}
		Achievements_DEATH ();
		MissionHandler.instance.TotalGameplayTimeAllCastel += (int)(Time.time - AIHandler.GamePlayStartTime);

		// From the first finished run on, beating the best is reported (InGameState).
		if (!Global.ftueEventCalled [(int)FTUEEvent.New_High_Score]) {
			Global.ftueEventCalled [(int)FTUEEvent.New_High_Score] = true;
			Global.SaveFlurryFirstTimeEvents ();
		}

		// Today's best, for the player's row on the friends board; a new day starts from 0.
		TodayData.LoadDay ();
		TodayData.ResetData ();
		if (Global.currentScore > TodayData.TTS) {
			TodayData.TTS = Global.currentScore;
		}
		TodayData.SaveDay ();

		if (AIHandler.pushFlurryEventForMapUnlock) {
			AIHandler.pushFlurryEventForMapUnlock = false;
			levelUnlockText.text = AIHandler.mapLocationUnlocked.ToUpper () + "\nUNLOCKED";
			levelUnlockScoreText.text = AIHandler.preMapHighScore + "/" + AIHandler.scoreRequired;
		}

		SendGameOverEvents ();

		showUserLocalBestScore ();
		PostScore ();

		bool isInterstitialShown = AdManager.instance.ShowInterstitialIfDue ();
		if (!isInterstitialShown && Global.GameDurationForRatingPitch >= Global.ratingPopUpTimeInterval) {
			Global.GameDurationForRatingPitch = 0;
			RateUs.instance.EnableRateUsPopup ();
		}
	}

	void Achievements_DEATH ()
	{
		if (Global.deathCounter >= AchievementManager.achievementUnlockValue [(int)Achivement.Die_50_times]) {
			AchievementManager.instance.checkAchivement (Achivement.Die_50_times);
		}
		if (Global.deathCounter >= AchievementManager.achievementUnlockValue [(int)Achivement.Die_250_times]) {
			AchievementManager.instance.checkAchivement (Achivement.Die_250_times);
		}
		if (Global.deathCounter >= AchievementManager.achievementUnlockValue [(int)Achivement.Die_500_times]) {
			AchievementManager.instance.checkAchivement (Achivement.Die_500_times);
		}
		if (Global.beatHighScoreCounter >= AchievementManager.achievementUnlockValue [(int)Achivement.Beat_your_high_score_10_times]) {
			AchievementManager.instance.checkAchivement (Achivement.Beat_your_high_score_10_times);
		}
	}

	void SendGameOverEvents ()
	{
		FlurryClass.SendGenericEvent (EventName.Game_Over, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.TopScore.ToString (), Param6.DeathType, Param7.LocationNumber.ToString (), Param8.LastScore.ToString (), Param9.CurrentWave.ToString (), Param10.EMPTY);
		// The average needs at least one frame-rate sample.
		if (Global.fpsCounter > 0) {
			FlurryClass.SendGenericEvent (EventName.Performance_Gameplay_Over, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.MinFPS, Param6.MaxFPS, Param7.AvgFPS.ToString (), Param8.EMPTY, Param9.EMPTY, Param10.EMPTY);
		}
	}

	/// <summary>
	/// Posts the run's score: the location's best to Google Play, the score to the App42 boards
	/// when Facebook is logged in. Also called at quit.
	/// </summary>
	public static void PostScore ()
	{
		if (GooglePlayServices._instance != null) {
			GooglePlayServices._instance.ReportScore (Global.levelHighestScore [Global.levelID], Global.leaderBoardIDs [Global.levelID]);
		}
		if (instance != null) {
			instance.doApp42 ();
		}
	}

	/// <summary>
	/// Saves the score on both App42 boards; the save goes on to fetch the friends around the
	/// player, which ends in FbLeaderBord.
	/// </summary>
	public void doApp42 ()
	{
		if (FacebookManger.instance != null && FacebookManger.instance.isFacebokLoggedIn () && MenuSystem.CheckInternetConnection ()) {
			App42LeaderBoard.instance.SaveUserScore (Global.currentScore);
		}
	}

	public override void OnExit ()
	{
		enabled = false;
		deathMenu.SetActive (false);
		leaderbordPOpup.SetActive (false);
		EnergySystem.instance.healthLableHUD.SetActive (false);
	}

	public override void OnBack ()
	{
		// The back key closes the topmost popup first.
		if (leaderbordPOpup.activeSelf) {
			OnClickLeaderboardClose ();
		} else if (GetComponent<LevelSelection> ().settingPopup.activeSelf) {
			GetComponent<LevelSelection> ().OnSettingClose ();
		} else if (RateUs.instance.OnBack ()) {
			return;
		} else if (EnergySystem.instance.energyPopup.activeSelf) {
			EnergySystem.instance.OnClickEnergyPopupClose ();
		} else {
			OnClickGameOverHomeButton ();
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && !AdManager.instance.videoAdShowCalled) {
			OnBack ();
		}
	}

	public void OnClickRetryButton ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		// Without energy for a run the energy popup opens instead.
		if (Global.isEnergyEnabled && !EnergySystem.instance.CheckEnergyPoints ()) {
			return;
		}
		Global.sourceScreen = "game_over";
		Global.buttonClicked = "game_over_replay";
		FlurryClass.SendGenericEvent (EventName.Game_Restart, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.TopScore.ToString (), Param6.UnlockedTill.ToString (), Param7.LocationNumber.ToString (), Param8.LastScore.ToString (), Param9.EMPTY, Param10.EMPTY);
		// The scene reloads into the game only while this is set.
		Global.isGamePlayState = true;
		InputHandler.instance.OnClickReplay ();
	}

	/// <summary>
	/// Back to the location map in the same scene, where this run's unlock popups show.
	/// </summary>
	public void OnClickGameOverHomeButton ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		Global.sourceScreen = "game_over";
		Global.buttonClicked = "game_over_home";
		Global.isGamePlayState = false;
		Global.saveGamePlayState ();

		SoundManager.instance.CancelInvoke ("Call_Death_Drama");
		SoundManager.instance.inGameDeathLoop.Stop ();
		SoundManager.instance.bgSoundSrc.Stop ();
		InGameState.instance.gamePlay.SetActive (false);
		Global.newLevelUnlocked = isLevelUnlocked;
		MenuSystem.instance.changeState (StateID.LevelSelectionState, false);
	}

	/// <summary>
	/// The leaderboard button: opens the friends board, logging in to Facebook first if needed.
	/// </summary>
	public void OnClickFriendsLeaderboardButton ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		if (!MenuSystem.CheckInternetConnection ()) {
			FacebookManger.instance.showNoInternetPopup ();
		} else if (FacebookManger.instance.isFacebokLoggedIn ()) {
			showApp42LeaderBord ();
		} else {
			showApp42LeaderboardCalled = true;
			FacebookManger.instance.OnClickFBLogin ();
		}
	}

	public void showApp42LeaderBord ()
	{
		if (!FacebookManger.instance.isFacebokLoggedIn ()) {
			return;
		}
		showApp42LeaderboardCalled = false;
		FlurryClass.SendGenericEvent (EventName.Game_End_Friend_Leaderboard_Shown, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.EMPTY, Param6.EMPTY, Param7.EMPTY, Param8.EMPTY, Param9.EMPTY, Param10.EMPTY);
		leaderbordPOpup.SetActive (true);
		App42LeaderBoard.instance.getTodayFriendsFromFB ();
	}

	public void OnClickLeaderboardClose ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		leaderbordPOpup.SetActive (false);
	}

	/// <summary>
	/// Fills the friends strip from App42LeaderBoard.gameOverUser, entries "rank*name*score*picture".
	/// </summary>
	public void FbLeaderBord ()
	{
		List<string> users = App42LeaderBoard.instance.gameOverUser;
		if (users.Count == 0) {
			showUserLocalBestScore ();
			return;
		}
		for (int i = 0; i < friendNameText.Length; i++) {
			if (i < users.Count) {
				string[] user = users [i].Split ('*');
				friendRankText [i].text = user [0];
				friendNameText [i].text = user [1];
				friendScoreText [i].text = user [2];
			} else {
				friendRankText [i].text = string.Empty;
				friendNameText [i].text = string.Empty;
				friendScoreText [i].text = string.Empty;
			}
		}
		userLocalBestScore.SetActive (false);
		app42LeaderbordImage.SetActive (true);
	}

	public void showUserLocalBestScore ()
	{
		app42LeaderbordImage.SetActive (false);
		bestScoreText.text = string.Empty + Global.levelHighestScore [Global.levelID];
		userLocalBestScore.SetActive (true);
	}

	/// <summary>
	/// After a Facebook logout the friends strip goes and the local best shows.
	/// </summary>
	public void hideApp42LeaderbordImage ()
	{
		showUserLocalBestScore ();
	}

	public void updateGooglePlayBtn ()
	{
		bool isSignedIn = Social.localUser.authenticated;
		for (int i = 0; i < googlePlaySignInButtons.Length; i++) {
			googlePlaySignInButtons [i].SetActive (!isSignedIn);
		}
		for (int i = 0; i < googlePlaySignOutButtons.Length; i++) {
			googlePlaySignOutButtons [i].SetActive (isSignedIn);
		}
	}

	/// <summary>
	/// Called by InGameState when this run's score opens the next location.
	/// </summary>
	public void DisplayNewLevelUnlocked ()
	{
		isLevelUnlocked = true;
		Global.newLevelUnlocked = true;
	}

	/// <summary>
	/// The map shows the item found in this run (MissionMenuState filled the popup).
	/// </summary>
	public void CheckUnlockedPopup ()
	{
		isCollectibleClaimed = false;
		isRankUpShown = false;
		plusButton.SetActive (false);
		levelUnlockPopup.SetActive (false);
		itemUnlockPopup.SetActive (true);
		playMissionParticle ();
	}

	/// <summary>
	/// First tap claims the item's energy (the hearts fly to the HUD, then EnergySystem calls
	/// CheckForRankUpgrade); a tap on the rank-up view closes the popup.
	/// </summary>
	public void OnClickCollectiblePopup ()
	{
		if (isCollectibleClaimed) {
			return;
		}
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		if (isRankUpShown) {
			isRankUpShown = false;
			CloseCollectiblePopup ();
			return;
		}
		isCollectibleClaimed = true;
		int itemEP = MissionHandler.instance.GetCurrentMissionEnergyPoints (false);
		if (Global.isEnergyEnabled && itemEP > 0) {
			EnergySystem.instance.StartCoroutine (EnergySystem.instance.ShowAddEffect ("CollectiblePopup", itemEP));
		} else {
			CheckForRankUpgrade ();
		}
	}

	/// <summary>
	/// When the item also raised the rank, the popup turns into the rank-up view
	/// (MissionMenuState.SetUnlockMissionFlag(true)); otherwise it closes.
	/// </summary>
	public void CheckForRankUpgrade ()
	{
		isCollectibleClaimed = false;
		if (MissionHandler.isRankUpgrade) {
			MissionHandler.isRankUpgrade = false;
			MissionMenuState.instance.SetUnlockMissionFlag (true);
			isRankUpShown = true;
			playMissionParticle ();
		} else {
			CloseCollectiblePopup ();
		}
	}

	void CloseCollectiblePopup ()
	{
		itemUnlockPopup.SetActive (false);
		if (isLevelUnlocked) {
			isLevelUnlocked = false;
			levelUnlockPopup.SetActive (true);
			playMissionParticle ();
		} else if (Global.isEnergyEnabled) {
			plusButton.SetActive (true);
		}
	}

	public void OnClickLevelUnlockedPopup ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		levelUnlockPopup.SetActive (false);
		if (Global.isEnergyEnabled) {
			plusButton.SetActive (true);
		}
	}

	public void playMissionParticle ()
	{
		missionParticle.Play ();
	}
}
