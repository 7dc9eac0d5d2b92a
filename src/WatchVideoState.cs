using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The revive offer after a death: watching a rewarded video revives the run where it stopped,
/// declining goes on to the death menu. AIHandler offers it at most twice a run.
/// </summary>
public class WatchVideoState : MenuState {

	public static WatchVideoState instance;

	public GameObject watchVideoMenu;
	public Text pitchText;
	public GameObject watchVideoButton;

	int reviveUsed;

	public int numberOfReviveUsed
	{
		get { return reviveUsed; }
	}

	// Filled by MissionHandler.SetMissionTextForRevive: what is left of the current mission.
	public int differenceInMissionValueOne { get; set; }
	public int differenceInMissionValueTwo { get; set; }
	public string missionOneType { get; set; }
	public string missionTwoType { get; set; }

	string pitchShownEvent;
	string pitchConversionEvent;

	void Awake ()
	{
		// Keeps Update from handling the back key outside this state.
		enabled = false;
		stateID = StateID.WatchVideoState;
		instance = this;
	}

	public override void OnEnter ()
	{
		enabled = true;
		watchVideoMenu.SetActive (true);
		// Every death counts, also one that a revive undoes.
		Global.deathCounter++;
		AIHandler.instance.showIAPRevive = false;
		Global.sourceScreen = "gameplay";
		Global.currentScreen = "revive";

		SetPitch ();

		if (!AdManager.instance.IsVideoAdsAvailable ()) {
			AdManager.instance.RequestVideo ();
		}
		watchVideoButton.SetActive (AdManager.instance.IsVideoAdsAvailable ());
	}

	/// <summary>
	/// The mission pitch when the mission is within missionScoreDifference, else the best-score
	/// pitch when the best is within highScoreDifference, else the plain offer.
	/// </summary>
	void SetPitch ()
	{
		MissionHandler.instance.SetMissionTextForRevive ();
		int bestScore = Global.levelHighestScore [Global.levelID];
		int scoreDifference = bestScore - Global.currentScore;

		pitchShownEvent = null;
		pitchConversionEvent = null;
		if (differenceInMissionValueOne > 0 && differenceInMissionValueOne <= Global.missionScoreDifference && missionOneType != string.Empty) {
			pitchText.text = "ONLY " + differenceInMissionValueOne + " " + missionOneType + " LEFT\nTO COMPLETE YOUR MISSION";
			pitchShownEvent = EventName.Pitch_Revive_Beat_Mission;
			pitchConversionEvent = EventName.Pitch_Revive_Beat_Mission_Cta_tapped_Conversion_Success;
		} else if (scoreDifference > 0 && scoreDifference <= Global.highScoreDifference) {
			pitchText.text = "ONLY " + scoreDifference + " MORE\nTO BEAT YOUR BEST";
			pitchShownEvent = EventName.Pitch_Revive_Self_High_Score;
			pitchConversionEvent = EventName.Pitch_Revive_Self_High_Score_Cta_Tapped_Conversion_Success;
		} else {
			pitchText.text = "WATCH A VIDEO\nTO REVIVE";
		}

		if (pitchShownEvent != null) {
			FlurryClass.SendGenericEvent (pitchShownEvent, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.TopScore.ToString (), Param6.UnlockedTill.ToString (), Param7.LocationNumber.ToString (), Param8.CurrentScore.ToString (), Param9.EMPTY, Param10.EMPTY);
		}
	}

	public override void OnExit ()
	{
		enabled = false;
		watchVideoMenu.SetActive (false);
	}

	public override void OnBack ()
	{
		OnClickNoThanks ();
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && !AdManager.instance.videoAdShowCalled) {
			OnBack ();
		}
	}

	public void OnClickWatchVideo ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		Global.buttonClicked = "revive_watch_video";
		if (AdManager.instance.IsVideoAdsAvailable ()) {
			AdManager.instance.DisplayVideoAd ();
		} else {
			watchVideoButton.SetActive (false);
		}
	}

	/// <summary>
	/// Declining ends the run: the in-game buttons go as they do for a death without the offer.
	/// </summary>
	public void OnClickNoThanks ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		Global.buttonClicked = "revive_no_thanks";
		for (int i = 0; i < AIHandler.instance.InGameButtons.Length; i++) {
			AIHandler.instance.InGameButtons [i].gameObject.SetActive (false);
		}
		MenuSystem.instance.changeState (StateID.DeathMenuState, false);
	}

	/// <summary>
	/// Called by AdManager when the revive video has played to the end. The player rises where
	/// he fell (InputHandler plays the recovery, whose animation events restart the attacks), the
	/// dragon and the bombs are set back, a blast overlay fades and the run goes on with its score.
	/// </summary>
	public void ReviveAfterVideo ()
	{
		reviveUsed++;
		MissionHandler.instance.TotalRevive++;
		Global.videoAdWatched = true;
		Global.skipInterstitial_IfReviveVideoWatched = true;
		Global.isRevived = true;

		FlurryClass.SendGenericEvent (EventName.Game_Revive, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.TopScore.ToString (), Param6.UnlockedTill.ToString (), Param7.LocationNumber.ToString (), Param8.CurrentScore.ToString (), Param9.ReviveCount.ToString (), Param10.ReviveBy);
		if (pitchConversionEvent != null) {
			FlurryClass.SendGenericEvent (pitchConversionEvent, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.TopScore.ToString (), Param6.UnlockedTill.ToString (), Param7.Chosen_Conversion, Param8.CurrentScore.ToString (), Param9.EMPTY, Param10.EMPTY);
		}

		// The game-over drama loop is stopped, also when it is still waiting to start.
		SoundManager.instance.CancelInvoke ("Call_Death_Drama");
		SoundManager.instance.inGameDeathLoop.Stop ();
		SoundManager.instance.PlaySoundState (SoundState.REVIVE);

		AIHandler.instance.isPlayerDie = false;
		AIHandler.instance.ReviveAfterFireBallDeath ();
		AIHandler.instance.ResetBombAfterRevive ();
		// The overlay of a bomb or fireball death fades out as the run goes on.
		if (AIHandler.instance.blastImpactBG2.activeSelf || AIHandler.instance.blastImpactBG3.activeSelf) {
			AIHandler.instance.StartCoroutine (AIHandler.instance.FadeBlastImpact ());
		}
		InputHandler.instance.Respawn_From_Death_Animations ();

		MenuSystem.instance.changeState (StateID.InGameMenuState, false);
	}
}
