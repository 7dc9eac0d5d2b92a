using UnityEngine;

/// <summary>
/// The pause screen. The game is already frozen when it opens (InGameState sets timeScale 0 and
/// the countdown); resuming hands back to InGameState, whose AIHandler.getReady counts 3, 2, 1, GO
/// before play goes on.
/// </summary>
public class PauseMenuState : MenuState {

	/// <summary>
	/// The flat index of the mission shown when the run started, -1 when none; set by
	/// MissionMenuState so the pause card keeps showing that mission after it is finished.
	/// </summary>
	public static int pauseMissionIndex = -1;

	public GameObject pauseMenu;

	void Awake ()
	{
		// Keeps Update from handling the back key outside this state.
		enabled = false;
		stateID = StateID.PauseMenuState;
	}

	public override void OnEnter ()
	{
		enabled = true;
		pauseMenu.SetActive (true);
		MissionMenuState.instance.ShowInGameMissionPopup (StateID.PauseMenuState, -1);
		if (Global.isEnergyEnabled) {
			EnergySystem.instance.SetEnergyPoints ();
			EnergySystem.instance.healthLableHUD.SetActive (true);
		}
		FlurryClass.SendGenericEvent (EventName.Game_Pause, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.TopScore.ToString (), Param6.UnlockedTill.ToString (), Param7.LocationNumber.ToString (), Param8.CurrentScore.ToString (), Param9.CurrentWave.ToString (), Param10.EMPTY);
	}

	public override void OnExit ()
	{
		enabled = false;
		pauseMenu.SetActive (false);
		MissionMenuState.instance.currentMissionPopup.SetActive (false);
		MissionMenuState.instance.tickCompleted.SetActive (false);
		EnergySystem.instance.healthLableHUD.SetActive (false);
	}

	public override void OnBack ()
	{
		// The back key closes the energy popup first, if it is open.
		if (EnergySystem.instance.energyPopup.activeSelf) {
			EnergySystem.instance.OnClickEnergyPopupClose ();
		} else {
			OnClickResumeButton ();
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && !AdManager.instance.videoAdShowCalled) {
			OnBack ();
		}
	}

	/// <summary>
	/// Clearing Global.isGamePaused while AIHandler.isGamePaused stays set is what starts the
	/// countdown in AIHandler.getReady; it restores the time scale and the sound at GO.
	/// </summary>
	public void OnClickResumeButton ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		Global.buttonClicked = "pause_resume";
		Global.isGamePaused = false;
		AIHandler.instance.resetCounter = 3;
		AIHandler.instance.resetTime = Time.realtimeSinceStartup;
		MenuSystem.instance.changeState (StateID.InGameMenuState, false);
	}

	/// <summary>
	/// Ends the run and goes to the location map in the same scene, so the unlock popups of this
	/// run still show there.
	/// </summary>
	public void OnClickPauseHomeButton ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		Global.sourceScreen = "game_pause";
		Global.buttonClicked = "pause_home";

		Time.timeScale = 1.0f;
		Global.isGamePaused = false;
		AIHandler.instance.isGamePaused = false;
		AIHandler.isGameStart = false;
		Global.isGamePlayState = false;
		Global.saveGamePlayState ();
		MissionHandler.instance.TotalGameplayTimeAllCastel += (int)(Time.time - AIHandler.GamePlayStartTime);
		DeathMenuState.PostScore ();

		SoundManager.instance.inGameSoundSrc.Stop ();
		SoundManager.instance.bgSoundSrc.Stop ();
		InGameState.instance.gamePlay.SetActive (false);
		Global.newLevelUnlocked = DeathMenuState.instance.isLevelUnlocked;
		MenuSystem.instance.changeState (StateID.LevelSelectionState, false);
	}
}
