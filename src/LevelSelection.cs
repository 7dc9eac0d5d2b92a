/*
 * Runs the location-select menu screen. It loads saved best scores and unlock flags, decides which
 * of the three locations can be played, and sets the map art, lock icons and glowing pick to
 * match. OnEnter rebuilds the screen each time the menu system switches to it: it calls
 * ShowLevelBestScore, which saves the unlock results and then calls UpdateMap, and OnExit hides
 * the screen again. A tap on a location goes to OnCastleSelect, which either opens an unlock or
 * purchase popup or fills Global fields and starts loading gameplay. The back key goes from Update
 * through OnBack's chain of popups and ends in a press-twice exit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

/// <summary>
/// A menu state. Almost all of its data is read from and written to Global and the instances of
/// other managers, so the order of calls matters more than its own fields do.
/// </summary>
public class LevelSelection : MenuState
{
	public GameObject loadingScreen;
	public GameObject buttonBlocker;
	public Transform levelScreenScrollRect;
	/// <summary>
	/// One help overlay per location, indexed 0 to 2 by ShowHelp. OnBack and OnHelpCloseButton
	/// close whichever of them are open.
	/// </summary>
	public GameObject[] onBoardingScreen;
	public GameObject levelInfoPopup;
	public GameObject levelInfoPopupPreUnlock;
	public Text levelName;
	public Text levelInfoText;
	public Text levelNamePreUnlock;
	public Text levelInfoTextPreUnlock;
	/// <summary>
	/// levelHelpButtons, lockImageGameObject and unlockedLevelsSprite are indexed by unlock slot,
	/// where slot 0 means location 1. scoreTextGameObject is indexed by location and levelGlow by
	/// glow index, so each needs at least three entries.
	/// </summary>
	public GameObject[] levelHelpButtons;
	public GameObject[] scoreTextGameObject;
	public GameObject[] lockImageGameObject;
	public GameObject[] levelGlow;
	public Camera fillCamera;
	public GameObject levelScreen;
	public GameObject settingPopup;
	public GameObject soundButtonOn, soundButtonOff;
	public GameObject soundButtonOn1, soundButtonOff1;
	public GameObject soundButtonOn2, soundButtonOff2;
	public GameObject noInternetConnectionPopup;
	public GameObject[] unlockedLevelsSprite;
	public Text[] highScoreText;
	public GameObject inviteFriendsHealthPlusNumbersButton;
	public GameObject dailyRewardPopUp;
	public NotificationManager notify;
	/// <summary>
	/// Holds the last location ID passed to OnCastleSelect. CloseLevelInfoPopup reads it only to
	/// choose the analytics button name.
	/// </summary>
	private int helpButtonID;
	/// <summary>
	/// Set to 1 by the first back press and cleared two seconds later by resetExitValue. A second
	/// press while it is 1 quits the app.
	/// </summary>
	private int exitValue;
	private float timeDelay = 1f;
	public Text settingsMenuVersionNumber;

	/// <summary>
	/// Location display names, indexed 0 to 2 by location ID. They feed the popup titles in
	/// OnCastleSelect.
	/// </summary>
	public static string[] mapLocation = { "SPEAR FEAR","CANNON KABOOM","DRAGON BURP" };
	/// <summary>
	/// Best score needed in location n to unlock location n + 1. It is never assigned in this
	/// class, so it must be filled before ShowLevelBestScore or OnCastleSelect runs.
	/// </summary>
	public static float[] minLevelScore;
	/// <summary>
	/// Chooses which product ProceedPurchase buys. OnCastleSelect sets it to 1 or 2 for a locked
	/// location; the values 3 to 5 for energy packs must come from elsewhere.
	/// </summary>
	private int levelIDForIAP;

	void Awake ()
	{
		// Keeps the component disabled, and so keeps Update idle, until the menu system calls
		// OnEnter.
		enabled = false;
		stateID = StateID.LevelSelectionState;

		Global.LoadLevelHighScore ();
		Global.LoadUnlockedLevels ();
	}

	/// <summary>
	/// Runs through Invoke by its string name, so renaming it breaks the delayed call without any
	/// compile error.
	/// </summary>
	private void EnableButtonClick ()
	{

		Global.isMenuButtonsClickable = true;
	}

	public override void OnEnter ()
	{
		enabled = true;

		// OnCastleSelect ignores taps until this runs, about 0.3 seconds after the screen opens.
		Invoke ("EnableButtonClick", 0.3f);

		if (Global.isEnergyEnabled) {
			EnergySystem.instance.SetEnergyPoints ();
		}
		// After a run that unlocked an item, the HUD shows the energy total minus the current
		// mission's cost, and the unlock popup is shown. Otherwise a pending level-unlock flag
		// from the death screen is used up here and turned into its popup.
		if (MissionMenuState.instance.anyItemUnlocked) {
			int tempEnergyPoints = EnergySystem.instance.EnergyPoints - MissionHandler.instance.GetCurrentMissionEnergyPoints (false);
			EnergySystem.instance.HUDEPText.text = "" + tempEnergyPoints;
			DeathMenuState.instance.CheckUnlockedPopup ();
		} else if (DeathMenuState.instance.isLevelUnlocked) {
			DeathMenuState.instance.isLevelUnlocked = false;
			DeathMenuState.instance.plusButton.SetActive (false);
			DeathMenuState.instance.itemUnlockPopup.SetActive (false);
			DeathMenuState.instance.levelUnlockPopup.SetActive (true);
			DeathMenuState.instance.playMissionParticle ();
		}

		// Clears the paused mission index and the item-unlock flag so the next run starts fresh.
		PauseMenuState.pauseMissionIndex = -1;
		MissionMenuState.instance.anyItemUnlocked = false;

		if (MenuSystem.CheckInternetConnection ()) {
			AdManager.instance.RequestVideo ();

		}


		// Each first-time funnel event has a fixed slot in ftueEventCalled. The flag is saved at
		// once, so the event is sent only once per saved profile.
		if (!Global.ftueEventCalled [7]) {
			FlurryClass.SendGenericEvent (EventName.Ftue_Funnel_Progressionscreen_Load, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.EMPTY, Param6.EMPTY, Param7.EMPTY, Param8.EMPTY, Param9.EMPTY, Param10.EMPTY);
			Global.ftueEventCalled [7] = true;
			Global.SaveFlurryFirstTimeEvents ();
		}

		SoundManager.instance.PlaySoundState (SoundState.MENU_BG);
		CheckSound ();

		levelScreen.SetActive (true);

		if (Global.isEnergyEnabled) {
			EnergySystem.instance.healthLableHUD.SetActive (true);

		}

		GetComponent<DeathMenuState> ().updateGooglePlayBtn ();

		if (FacebookManger.instance != null) {
			FacebookManger.instance.CheckFBButtonStatus ();
		}

		// Hides every unlocked-location sprite first; UpdateMap, reached through
		// ShowLevelBestScore, turns the right ones back on.
		for (int i = 0; i < unlockedLevelsSprite.Length; i++) {
			unlockedLevelsSprite [i].SetActive (false);
		}

		ShowLevelBestScore ();
		MissionHandler.instance.ResetSingleRunVariables ();
		MissionMenuState.instance.SetLevelScreenMissionProgress ();

		if (Global.isEnergyEnabled) {
			EnergySystem.instance.SetVideoAdsButton ();
			// The regeneration timer bar is hidden once energy is at or above the regeneration
			// cap.
			if (EnergySystem.instance.EnergyPoints >= EnergySystem.maxRegeneratingEnergyPoints) {

				EnergySystem.instance.ShowEPTimeBar (false);

			}
			if (Global.isLoginSuccess) {
				EnergySystem.instance.SetLogInPopup ("AWESOME!", "Thank you for logging\ninto Google play.");
			}
		}
	}

	/// <summary>
	/// On the first launch only, it replaces null localized prices with empty strings.
	/// OnCastleSelect calls Equals("") on entries 0 and 1, which would throw on null.
	/// </summary>
	private void Start ()
	{


		if (Global.gameLaunched) {
			Global.gameLaunched = false;

			for (int i = 0; i < Global.localizedPriceValue.Length; i++) {
				if (Global.localizedPriceValue [i] == null) {
					Global.localizedPriceValue [i] = "";
				}
			}
		}
	}

	/// <summary>
	/// Writes each best score into its label, saves the scores, and then works out both unlock
	/// slots. A location is unlocked when the previous best reaches its threshold. For example,
	/// with a threshold of 500 and a best of 620 in location 0, slot 0 becomes true. Below the
	/// threshold and without a purchase, the slot is cleared and the next location's best score is
	/// reset to 0.
	/// </summary>
	public void ShowLevelBestScore ()
	{
		// highScoreText drives the loop, so Global.levelHighestScore must hold at least as many
		// entries as there are labels.
		for (int i = 0; i < highScoreText.Length; i++) {
			highScoreText [i].text = "" + Global.levelHighestScore [i];

		}

		Global.SaveLevelHighScore ();

		if (Global.levelHighestScore [0] >= minLevelScore [0]) {
			Global.levelsUnlocked [0] = true;
			Global.SaveUnlockedLevels ();
		} else {
			// Buying a location keeps its slot and score untouched even when the score threshold
			// is not met.
			if (!Global.isPurchasedLevel2) {
				Global.levelHighestScore [1] = 0;
				Global.levelsUnlocked [0] = false;
				Global.SaveUnlockedLevels ();
			}
		}
		if (Global.levelHighestScore [1] >= minLevelScore [1]) {
			Global.levelsUnlocked [1] = true;
			Global.SaveUnlockedLevels ();
		} else {
			if (!Global.isPurchasedLevel3) {
				Global.levelHighestScore [2] = 0;
				Global.levelsUnlocked [1] = false;
				Global.SaveUnlockedLevels ();
			}
		}
		// The final save and UpdateMap run on every path, so the map always shows the flags just
		// written.
		Global.SaveUnlockedLevels ();
		UpdateMap ();
	}

	/// <summary>
	/// Shows each unlock slot as either open or locked, turns on one glow, closes both info popups
	/// and scrolls the map. InAppPurchase also triggers it through the checkForMapUpdate flag
	/// polled in Update.
	/// </summary>
	public void UpdateMap ()
	{
		int glowIndex = 0, unlockedCount = 0;
		// All glows are cleared first because exactly one is turned on after the slots are
		// processed.
		for (int k = 0; k < levelGlow.Length; k++) {
			levelGlow [k].SetActive (false);
		}
		// Each slot of levelsUnlocked drives the art of location slot + 1, so score texts are
		// indexed slot + 1. Lock images and help buttons stay at slot because they have no entry
		// for location 0.
		for (int slot = 0; slot < Global.levelsUnlocked.Length; slot++) {
			// Case 0 can be unlocked by score or by a purchase flag, and case 1 in the same way
			// with its own flag. Each unlocked slot raises unlockedCount, which the later glow
			// choice then overrides.
			switch (slot) {
			case 0:
				if (Global.levelsUnlocked [slot] || Global.isPurchasedLevel2) {
					unlockedLevelsSprite [slot].SetActive (true);
					scoreTextGameObject [slot + 1].SetActive (true);
					lockImageGameObject [slot].SetActive (false);
					levelHelpButtons [slot].SetActive (true);
					unlockedCount = unlockedCount + 1;
					glowIndex = unlockedCount;
				} else {
					unlockedLevelsSprite [slot].SetActive (false);
					scoreTextGameObject [slot + 1].SetActive (false);
					lockImageGameObject [slot].SetActive (true);
					levelHelpButtons [slot].SetActive (false);
				}
				break;
			case 1:
				if (Global.levelsUnlocked [slot] || Global.isPurchasedLevel3) {
					unlockedLevelsSprite [slot].SetActive (true);
					scoreTextGameObject [slot + 1].SetActive (true);
					lockImageGameObject [slot].SetActive (false);
					levelHelpButtons [slot].SetActive (true);
					unlockedCount = unlockedCount + 1;
					glowIndex = unlockedCount;
				} else {
					unlockedLevelsSprite [slot].SetActive (false);
					scoreTextGameObject [slot + 1].SetActive (false);
					lockImageGameObject [slot].SetActive (true);
					levelHelpButtons [slot].SetActive (false);
				}

				break;
			}
		}

		// This picks which location glows. After a fresh unlock it moves one past the level just
		// played, so playing location 0 and unlocking gives glowIndex = 1. Otherwise it moves from
		// Global.levelID to a reachable location, as set out below.
		if (Global.newLevelUnlocked) {
			// Ends up pointing at the newly unlocked location. OnExit clears newLevelUnlocked, so
			// this applies only on the first layout after the unlock.
			glowIndex = Global.levelID + 1;
		} else {
			// Without a fresh unlock, the glow stays on Global.levelID if its previous slot is
			// open. For location 1 with slot 0 closed but slot 1 open, it moves to 2; with both
			// closed it falls back to 0.
			switch (Global.levelID) {
			case 0:
				glowIndex = Global.levelID;
				break;
			case 1:
				if (Global.levelsUnlocked [Global.levelID - 1]) {
					glowIndex = Global.levelID;
				} else if (Global.levelsUnlocked [Global.levelID]) {
					glowIndex = Global.levelID + 1;
				} else {
					glowIndex = Global.levelID - 1;
				}
				break;
			case 2:
				// For location 2 it falls back one step at a time. Slot 1 open keeps 2, slot 0
				// open gives 1, and neither gives 0.
				if (Global.levelsUnlocked [Global.levelID - 1]) {
					glowIndex = Global.levelID;
				} 
				else if (Global.levelsUnlocked [Global.levelID - 2]) {
					glowIndex = Global.levelID - 1;
				}
				
				else {
					glowIndex = Global.levelID - 2;
				}
				break;
			}
		}
		// glowIndex can only be 0 to 2 here, which indexes levelGlow directly.
		levelGlow [glowIndex].SetActive (true);
		levelInfoPopup.SetActive (false);
		levelInfoPopupPreUnlock.SetActive (false);

		// Scrolls the map so that location 2 is in view when it glows, and to the start position
		// otherwise.
		if (glowIndex == 2) {
			levelScreenScrollRect.localPosition = new Vector3 (-30, levelScreenScrollRect.localPosition.y, levelScreenScrollRect.localPosition.z);
		} else {
			levelScreenScrollRect.localPosition = new Vector3 (280, levelScreenScrollRect.localPosition.y, levelScreenScrollRect.localPosition.z);
		}
		Global.SaveUnlockedLevels ();
	}

	public override void OnExit ()
	{
		levelScreen.SetActive (false);

		EnergySystem.instance.healthLableHUD.SetActive (false);

		enabled = false;
		// Clearing the flag here stops the next OnEnter from treating the same unlock as new.
		Global.newLevelUnlocked = false;
	}


	/// <summary>
	/// Closes every open help overlay, not just the one that was opened.
	/// </summary>
	public void OnHelpCloseButton ()
	{
		for (int i = 0; i < onBoardingScreen.Length; i++) {
			if (onBoardingScreen [i].activeSelf) {
				onBoardingScreen [i].SetActive (false);
			}
		}
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
	}

	public void OnValueChange ()
	{
	}

	/// <summary>
	/// Each back press closes at most one layer, in this order: help overlays, the two info popups,
	/// the energy popup, statistics, settings and daily reward. Only when none of these is open
	/// does the press-twice exit logic run.
	/// </summary>
	public override void OnBack ()
	{
		
		// While the leaderboard loading screen is up, the back key does nothing at all, not even
		// play a sound.
		if (App42LeaderBoard.instance.loadingScreen.activeSelf) {
			return;
		}
		
		bool helpScreenClosed = false;
		for (int i = 0; i < onBoardingScreen.Length; i++) {
			if (onBoardingScreen [i].activeSelf) {
				onBoardingScreen [i].SetActive (false);
				helpScreenClosed = true;
			}
		}

		if (helpScreenClosed) {
			return;
		}

		if (levelInfoPopup.activeSelf) {

			levelInfoPopup.SetActive (false);
			return;
		}

		if (levelInfoPopupPreUnlock.activeSelf) {

			levelInfoPopupPreUnlock.SetActive (false);
			return;
		}

		// The energy plus button was hidden when this popup or settings opened, so it is shown
		// again as they close.
		if (EnergySystem.instance.energyPopup.activeSelf) {
			EnergySystem.instance.plusButtonEnabled.SetActive (true);
			EnergySystem.instance.energyPopup.SetActive (false);
			return;
		}
		if (MissionMenuState.instance.statisticsScreen.activeSelf) {
			MissionMenuState.instance.statisticsScreen.SetActive (false);
			return;
		}

		if (settingPopup.activeSelf) {
			EnergySystem.instance.plusButtonEnabled.SetActive (true);
			settingPopup.SetActive (false);
			return;
		}

		// Closing the daily reward popup falls through to the click sound, unlike the earlier
		// branches, which return without one.
		if (dailyRewardPopUp.activeSelf) {
			dailyRewardPopUp.SetActive (false);

		} else if (exitValue < 1) {

			// The first press arms the exit, shows a toast, and schedules the reset two seconds
			// later.
			exitValue = 1;
			Invoke ("resetExitValue", 2);
			showToast ("Press Again to exit");

		} else {

			// On a second press within the window, the pending reset and the toast are cancelled
			// before quitting.
			CancelInvoke ("resetExitValue");
			AndroidNative.instance.CancelToast ();

			// Adds the time since startup to the stored session duration, then saves PlayerPrefs
			// so it persists before quitting.
			Global.SessionDurationForFlurry += Time.realtimeSinceStartup;			
			PlayerPrefs.Save();
			Application.Quit ();
		}

		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
	}

	private void resetExitValue ()
	{
		exitValue = 0;
	}

	public void showToast(string msg){

		AndroidNative.instance.ShowToast (msg, true);

	}

	public void CloseLevelInfoPopup ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		levelInfoPopup.SetActive (false);
		levelInfoPopupPreUnlock.SetActive (false);
		// Only sets the analytics button name for the location last tapped. A location outside 0
		// to 2 leaves it unchanged.
		switch (helpButtonID) {
		case 0:
			Global.buttonClicked = "worldmap_spearfear_help";
			break;
		case 1:
			Global.buttonClicked = "worldmap_cannonkaboom_close";
			break;
		case 2:
			Global.buttonClicked = "worldmap_dragonburp_close";
			break;
		}
	}

	/// <summary>
	/// The purchase runs after a 0.2-second Invoke, but only when the internet check passes.
	/// Otherwise MainMenuState's coroutine shows the offline popup.
	/// </summary>
	public void OnClickLevelBuy ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		if (MenuSystem.CheckInternetConnection ()) {
			Invoke ("ProceedPurchase", 0.2f);
		} else {
			GetComponent<MainMenuState> ().StartCoroutine ("ShowNoInternetConnectionPopup");
		}
	}

	private void ProceedPurchase ()
	{
		// IDs 1 and 2 buy locations and send a funnel-start event; IDs 3 to 5 buy energy packs
		// without one. Any other value does nothing.
		switch (levelIDForIAP) {

		
		
		case 1:
			InAppPurchase.THIS.ProceedToPurchase ("oma_level2");
			Global.buttonClicked = "worldmap_cannonkaboom_buy";
			Global.currentScreen = "locationselect";
			FlurryClass.SendGenericEvent (EventName.Iap_Funnel_Start, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.TopScore.ToString (), Param6.UnlockedTill.ToString (), Param7.LocationNumber.ToString (), Param8.CurrentScreen, Param9.Button, Param10.EMPTY);
			break;
		case 2:
			InAppPurchase.THIS.ProceedToPurchase ("oma_level3");
			Global.buttonClicked = "worldmap_dragonburp_buy";
			Global.currentScreen = "locationselect";
			FlurryClass.SendGenericEvent (EventName.Iap_Funnel_Start, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.TopScore.ToString (), Param6.UnlockedTill.ToString (), Param7.LocationNumber.ToString (), Param8.CurrentScreen, Param9.Button, Param10.EMPTY);
			break;

		
		
		case 3:
			Global.buttonClicked = "SKU_Energy_Pack_1";
			Global.currentScreen = "locationselect";
			InAppPurchase.THIS.ProceedToPurchase ("oma_energy_pack1");
			break;

		case 4:
			Global.buttonClicked = "SKU_Energy_Pack_2";
			Global.currentScreen = "locationselect";
			InAppPurchase.THIS.ProceedToPurchase ("oma_energy_pack2");
			break;

		case 5:
			Global.buttonClicked = "SKU_Energy_Pack_3";
			Global.currentScreen = "locationselect";
			InAppPurchase.THIS.ProceedToPurchase ("oma_energy_pack3");
			break;
		}
	}

	/// <summary>
	/// Handles a tap on a location. A location whose previous slot is locked opens an info popup
	/// instead of loading, and an open one sets up Global fields for play. Energy gating can also
	/// stop a play attempt.
	/// </summary>
	public void OnCastleSelect (int levelID)
	{
		helpButtonID = levelID;
		// Taps are ignored until EnableButtonClick has run. helpButtonID is still updated above
		// even when the tap is ignored.
		if (Global.isMenuButtonsClickable) {
			string info;

			// Location 0 is always playable. Location n counts as locked when unlock slot n - 1 is
			// false.
			if (levelID != 0 && !Global.levelsUnlocked [levelID - 1]) {
				switch (levelID) {
				case 1:
					// The text names the previous location and its threshold, since that score
					// unlocks this one. Price entry 0 belongs to location 1 and entry 1 to
					// location 2.
					info = "Score " + LevelSelection.minLevelScore [levelID - 1] + " in '" + AIHandler.mapLocation [levelID - 1] + "'\nto unlock";	
					levelInfoPopup.SetActive (true);
					levelInfoText.text = info;
					levelName.text = mapLocation [levelID];
					levelIDForIAP = levelID;
					if (!Global.localizedPriceValue [0].Equals ("")) {
						InAppPurchase.THIS.priceText.text = Global.localizedPriceValue [0] + " +";
					}
					Global.sourceScreen = "locationscreen";
					Global.currentScreen = "location_locked";
					Global.buttonClicked = "worldmap_cannonkaboom_locked";
					break;
				
				
				case 2:
					Global.buttonClicked = "worldmap_dragonburp_locked";
					// Location 2 offers a purchase only once location 1 is unlocked. Otherwise the
					// pre-unlock popup asks the player to reveal location 1 first.
					if (Global.levelsUnlocked [levelID - 2]) {
						info = "Score " + LevelSelection.minLevelScore [levelID - 1] + " in '" + AIHandler.mapLocation [levelID - 1] + "'\nto unlock";	
						levelInfoPopup.SetActive (true);
						levelInfoText.text = info;
						levelName.text = mapLocation [levelID];
						levelIDForIAP = levelID;
						if (!Global.localizedPriceValue [1].Equals ("")) {
							InAppPurchase.THIS.priceText.text = Global.localizedPriceValue [1] + " +";
						}
						Global.sourceScreen = "locationscreen";
						Global.currentScreen = "location_locked";
					} else {
						info = "Unlock '" + AIHandler.mapLocation [levelID - 1] + "' first\nto reveal this location";
						levelInfoPopupPreUnlock.SetActive (true);
						levelInfoTextPreUnlock.text = info;
						levelNamePreUnlock.text = mapLocation [levelID];
					}
					break;
				}

				SoundManager.instance.PlaySoundState (SoundState.DISABLE_BTN);
			} else {
				SoundManager.instance.PlaySoundState (SoundState.PLAY_BTN);

				// When energy is enabled and the check fails, the tap stops here. In that case it
				// skips the first-time event below and leaves Global.levelID unchanged.
				if ((Global.isEnergyEnabled == true) && (EnergySystem.instance.CheckEnergyPoints () == false)) {
					return;
				}

				// The chosen location is stored before the glow and enemy cap are set from it.
				Global.levelID = levelID;

				for (int i = 0; i < levelGlow.Length; i++) {
					levelGlow [i].SetActive (false);
				}

				levelGlow [Global.levelID].SetActive (true);
				// The enemy cap rises with the location: 3, 5 and 6.
				switch (Global.levelID) {
				case 0:
					Global.maxEnemy = 3;
					Global.buttonClicked = "worldmap_spearfear";
					break;
				
				
				case 1:
					Global.maxEnemy = 5;
					Global.buttonClicked = "worldmap_cannonkaboom";
					break;
				
				
				case 2:
					Global.maxEnemy = 6;
					Global.buttonClicked = "worldmap_dragonburp";
					break;
				}
			
				// The score is reset, gameplay is flagged, the time scale is restored and input is
				// cleared before the scene load starts.
				Global.currentScore = 0;
				Global.Respawn_From_Death_Anim_ID = -1;
			
				Global.isGamePlayState = true;
				Global.SaveGamePlayerPrefs ();
				AIHandler.isGameStart = false;
				Time.timeScale = 1.0f;

				InputHandler.instance.resetAll ();
				Global.sourceScreen = "locationscreen";
				Global.currentScreen = "gameplay";
				// The blocker also stops Update from handling the back key during loading.
				buttonBlocker.SetActive (true);
				// The loading screen appears 0.4 seconds later, after the scene load has been
				// requested.
				Invoke ("ShowLoadingScreen", 0.4f);
				EnergySystem.instance.LoadSceneWithEnergySystem ();
			
			
			}
			if (!Global.ftueEventCalled [14]) {
				FlurryClass.SendGenericEvent (EventName.Ftue_Funnel_Progressionscreen_Location_Tapped, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.LocationNumber.ToString (), Param6.EMPTY, Param7.EMPTY, Param8.EMPTY, Param9.EMPTY, Param10.EMPTY);
				Global.ftueEventCalled [14] = true;
				Global.SaveFlurryFirstTimeEvents ();
			}
		} 
	}

	void ShowLoadingScreen ()
	{
		loadingScreen.SetActive (true);
	}


	/// <summary>
	/// Polls two things each frame: the map refresh flag from purchases and the back key.
	/// </summary>
	void Update ()
	{
		if (InAppPurchase.checkForMapUpdate) {
			UpdateMap ();	
			InAppPurchase.checkForMapUpdate = false;
		}
		// Back is ignored while the blocker is up or a video ad is showing. Unlock popups from the
		// death screen are closed before OnBack gets the key.
		if (Input.GetKeyDown (KeyCode.Escape) && !buttonBlocker.activeSelf && !EnergySystem.instance.loginSuccessPopup.activeSelf && !AdManager.instance.videoAdShowCalled) {
			if (DeathMenuState.instance.levelUnlockPopup.activeSelf) {
				DeathMenuState.instance.OnClickLevelUnlockedPopup ();
			} else if (DeathMenuState.instance.itemUnlockPopup.activeSelf) {
				DeathMenuState.instance.OnClickCollectiblePopup ();
			} else {
				OnBack ();
			}
		} else if (Input.GetKeyDown (KeyCode.Escape) && EnergySystem.instance.loginSuccessPopup.activeSelf) {
			// The login success popup takes the back key even when the blocker is active.
			EnergySystem.instance.OnClickLoginSuccessPopup ();
		}
	}


	/// <summary>
	/// Toggles Global.sound, keeps all three pairs of on/off buttons in step, and pauses or resumes
	/// the AudioListener.
	/// </summary>
	public void OnClickSoundButton ()
	{
		if (!Global.sound) {
			soundButtonOn.SetActive (true);
			soundButtonOff.SetActive (false);
			soundButtonOn1.SetActive (true);
			soundButtonOff1.SetActive (false);
			soundButtonOn2.SetActive (true);
			soundButtonOff2.SetActive (false);
			AudioListener.pause = false;
			Global.sound = !Global.sound;		
			SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
			// Turning sound back on restarts the music that fits the current state; other states
			// get only the click sound.
			if (GetComponent<MenuSystem> ().CurrentStateID == StateID.DeathMenuState) {
				SoundManager.instance.PlaySoundState (SoundState.IN_GAME_BG);
				SoundManager.instance.PlaySoundState (SoundState.GAME_OVER_LOOP);
			} else if (GetComponent<MenuSystem> ().CurrentStateID == StateID.LevelSelectionState) {
				SoundManager.instance.PlaySoundState (SoundState.MENU_BG);
			}
		} else {
			soundButtonOn.SetActive (false);
			soundButtonOff.SetActive (true);
			soundButtonOn1.SetActive (false);
			soundButtonOff1.SetActive (true);
			soundButtonOn2.SetActive (false);
			soundButtonOff2.SetActive (true);
			Global.sound = !Global.sound;
			AudioListener.pause = true;		
		}
		
		
		
		
		
		
		
	}

	public void OnClickLeaderboardButton ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		// Any reachability other than the carrier and local network values counts as offline. It
		// sends the no-internet event and hides the popup after timeDelay seconds.
		if (Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork &&
		    Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork) {
			Global.sourceScreen = "locationscreen";
			FlurryClass.SendGenericEvent (EventName.Misc_Nointernet, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.SourceScreen, Param6.EMPTY, Param7.EMPTY, Param8.EMPTY, Param9.EMPTY, Param10.EMPTY);
			noInternetConnectionPopup.SetActive (true);
			
			// DisableNoInternetPopup runs through Invoke by its string name, so keep that name in
			// step.
			Invoke ("DisableNoInternetPopup", timeDelay);
		} else {
			Global.sourceScreen = "locationscreen";
			Global.currentScreen = "leaderboards";
			GooglePlayServices._instance.DisplayLeaderboard ();
		}
	}

	public void OnClickAchievementButton ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		if (Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork &&
		    Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork) {
			Global.sourceScreen = "locationscreen";
			FlurryClass.SendGenericEvent (EventName.Misc_Nointernet, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.SourceScreen, Param6.EMPTY, Param7.EMPTY, Param8.EMPTY, Param9.EMPTY, Param10.EMPTY);
			noInternetConnectionPopup.SetActive (true);
			Invoke ("DisableNoInternetPopup", timeDelay);
		} else {
			Global.sourceScreen = "locationscreen";
			Global.currentScreen = "achievements";
			GooglePlayServices._instance.DisplayAchievement ();
		}
	}

	public void OnClickGooglePlayBtn ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		// A tap signs in when not authenticated, which needs a network, and signs out otherwise.
		if (!Social.localUser.authenticated) {
			if (Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork &&
			    Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork) {
				Global.sourceScreen = "locationscreen";
				FlurryClass.SendGenericEvent (EventName.Misc_Nointernet, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.SourceScreen, Param6.EMPTY, Param7.EMPTY, Param8.EMPTY, Param9.EMPTY, Param10.EMPTY);
				noInternetConnectionPopup.SetActive (true);
				
				Invoke ("DisableNoInternetPopup", timeDelay);
				
				
			} else {
				GooglePlayServices._instance.LogIn ();
			}
		} else {
			GooglePlayServices._instance.SignOut ();
			
		}
		// Refreshes the button's look right after the call, whatever the sign-in state turns out
		// to be.
		GetComponent<DeathMenuState> ().updateGooglePlayBtn ();
		
		
		
		
	}

	public void DisableNoInternetPopup ()
	{
		if (noInternetConnectionPopup.activeSelf) {
			noInternetConnectionPopup.SetActive (false);
		}
	}

	/// <summary>
	/// Sets the button pairs and the listener pause from Global.sound without changing it. OnEnter
	/// uses it to match the saved setting.
	/// </summary>
	void CheckSound ()
	{
		if (Global.sound) {
			soundButtonOn.SetActive (true);
			soundButtonOff.SetActive (false);
			soundButtonOn1.SetActive (true);
			soundButtonOff1.SetActive (false);
			soundButtonOn2.SetActive (true);
			soundButtonOff2.SetActive (false);
			AudioListener.pause = false;
		} else {
			soundButtonOn.SetActive (false);			
			soundButtonOff.SetActive (true);
			soundButtonOn1.SetActive (false);			
			soundButtonOff1.SetActive (true);
			soundButtonOn2.SetActive (false);			
			soundButtonOff2.SetActive (true);
			AudioListener.pause = true;	
		}
	}
	

	/// <summary>
	/// Opens the help overlay for IDs 0 to 2 only, but the screen tracking fields and sound are set
	/// for any ID.
	/// </summary>
	public void ShowHelp (int ID)
	{
		switch (ID) {
		case 0:
			onBoardingScreen [0].SetActive (true);
			Global.buttonClicked = "worldmap_spearfear_help";
			break;

		case 1:
			onBoardingScreen [1].SetActive (true);
			Global.buttonClicked = "worldmap_cannonkaboom_help";
			break;

		case 2:
			onBoardingScreen [2].SetActive (true);
			Global.buttonClicked = "worldmap_dragonburp_help";
			break;
		}
		Global.sourceScreen = "locationscreen";
		Global.currentScreen = "help";
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
	}

	public void OnSettingClick ()
	{
		if (Global.isEnergyEnabled) {
			EnergySystem.instance.plusButtonEnabled.SetActive (false);
			// With energy enabled, the bucket ID is appended to the version label. The settings
			// screen can also open from the game-over state, which changes the source screen set
			// below.
			settingsMenuVersionNumber.text = "V2.14" + Global.bucketID;

		} else {
			settingsMenuVersionNumber.text = "V2.14";
		}

		GetComponent<DeathMenuState> ().updateGooglePlayBtn ();
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		settingPopup.SetActive (true);

		if (MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState) {
			Global.sourceScreen = "locationscreen";
			Global.currentScreen = "settings";
			
		} else {
			Global.sourceScreen = "game_over";
			Global.currentScreen = "settings";
			
		}
	}

	public void OnSettingClose ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		settingPopup.SetActive (false);
		if (Global.isEnergyEnabled) {
			EnergySystem.instance.plusButtonEnabled.SetActive (true);
		}

	}

	/// <summary>
	/// Shows or hides the invite-friends reward button from the stored reward time. An empty stored
	/// time returns without changing the button, and a non-empty time that Convert.ToDateTime
	/// cannot parse throws.
	/// </summary>
	public void EnableRewardForFbFriendInvite ()
	{
		DateTime savedTime;
		if (App42LeaderBoard.fbInviteRewardGivenTime != "") {
			savedTime = Convert.ToDateTime (App42LeaderBoard.fbInviteRewardGivenTime);
		} else {
			return;
		}
		TimeSpan timeDifference = DateTime.Now - savedTime;

		// Once a reward has been given, the flag is cleared and the button shown again a day
		// later. If no reward was given, the button is simply shown.
		if (App42LeaderBoard.isFbInviteFriendRewardGiven) {
			
			// For example, a reward given 30 hours ago gives TotalDays of 1.25, so the flag is
			// cleared and the button shown. At 10 hours the button stays hidden.
			if (timeDifference.TotalDays >= 1) {
				App42LeaderBoard.isFbInviteFriendRewardGiven = false;
				inviteFriendsHealthPlusNumbersButton.SetActive (true);
			} else {
				inviteFriendsHealthPlusNumbersButton.SetActive (false);
			}
		} else {
			inviteFriendsHealthPlusNumbersButton.SetActive (true);
		}
	}

}
