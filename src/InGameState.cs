/*
 * Runs the in-game menu state: it turns gameplay visuals on and off, shows the live score and
 * coins, tracks high scores and level unlocks, and moves the game to the pause menu. MenuSystem
 * drives it through OnEnter and OnExit, which switch this component on and off, so Start, Update
 * and FixedUpdate only run while the state is active. Update and FixedUpdate pass each tick to
 * AIHandler's UpdateMe and FixedUpdateMe. Score progress is written into Global fields and saved
 * through Global's save methods. Losing or regaining app focus pauses the game and records whether
 * a session was in gameplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameState : MenuState
{
    #region
    public GameObject helmetUpgradeParticle;
    public GameObject[] ingameBG;
    public Camera fillCamera;
    // Use this for initialization
    void Awake()
    {
        // Keeps Update, FixedUpdate and Start from running until MenuSystem calls OnEnter. The
        // shared instance is set here so other scripts can reach it before this state is first
        // entered.
        this.enabled = false;
        stateID = StateID.InGameMenuState;
        instance = this;
    }

    #endregion
    public static InGameState instance;
    public GameObject inGameMenu;
    public Text currentCoin;
    public Text currentScore;
    public GameObject gamePlay;
    public GameObject BtnBlocker;
    /// <summary>
    /// Limits the highscore-beaten event to one send per run. OnEnter clears it.
    /// </summary>
    bool isHighScoreBeatenFlurryEventCalled;
    public LevelSelection levelSelection;
    /// <summary>
    /// Never reset in this class, so the helmet upgrade particle can play at most once for the life
    /// of this component.
    /// </summary>
    bool isHelmChangeAnimationDone;

    public bool isInGameInterrupt;

    // Use this for initialization
    void Start () 
    {
        // Unity calls Start on the first frame the component is enabled. Because Awake disables
        // it, this runs on the first OnEnter, not at scene load.
        SoundManager.instance.PlaySoundState(SoundState.IN_GAME_BG);
        Global.beatenHighScoreThisGame = false;
        Global.currentScore = 0;
        AIHandler.instance. ShowFightPopup();
    }

    void CallGameStartFlurryEvent()
    {
        FlurryClass.SendGenericEvent(EventName.Game_Start, Param1.UDID, Param2.SessionCount.ToString(), Param3.LifeTimeSessionTime.ToString(),
          Param4.CurrentSessionTime.ToString(), Param5.TopScore.ToString(), Param6.UnlockedTill.ToString(), Param7.LocationNumber.ToString(), Param8.CurrentScore.ToString(), Param9.EMPTY, Param10.EMPTY);
    }

    void hideBlocker()
    {
        BtnBlocker.SetActive(false);
    }
    public override void OnEnter()
    {
        base.enabled = true;
        CallGameStartFlurryEvent();
         isHighScoreBeatenFlurryEventCalled = false;
        gamePlay.SetActive(true);
        inGameMenu.SetActive(true);
        Global.newLevelUnlocked = false;
        for (int i = 0; i < ingameBG.Length; i++)
        {
            ingameBG[i].SetActive(false);
        }
        // Global.levelID must be a valid index into ingameBG. All backgrounds are hidden first so
        // only this level's one stays visible.
        ingameBG[Global.levelID].SetActive(true);

        // Colour channels are bytes scaled to 0–1. For example, 174/255 ≈ 0.682 gives the red of
        // level 0. A levelID other than 0, 1 or 2 leaves the camera's colour unchanged.
        switch (Global.levelID)
        {
            case 0:
                {
                    fillCamera.backgroundColor = new Color(174.0f / 255.0f, 236.0f / 255.0f, 239.0f / 255.0f);
                }
                break;
            case 1:
                {
                    fillCamera.backgroundColor = new Color(231.0f / 255.0f, 232.0f / 255.0f, 153.0f / 255.0f);
                }
                break;

            case 2:
                {
                    fillCamera.backgroundColor = new Color(37.0f / 255.0f, 33.0f / 255.0f, 23.0f / 255.0f);
                }
                break;
        }

        // Invoke looks the method up by its string name, so renaming hideBlocker breaks this call
        // silently. The button blocker stays up for half a second after entering.
        Invoke("hideBlocker", 0.5f);
        // The upgrade flag is cleared once the effect plays, so the particle and sound fire only
        // once per upgrade.
        if (MissionHandler.instance.IsHelmetUpgrade&&!isHelmChangeAnimationDone)
        {
            helmetUpgradeParticle.SetActive(true);
            MissionHandler.instance.IsHelmetUpgrade = false;
            SoundManager.instance.PlaySoundState(SoundState.REVIVE);
        }
        isHelmChangeAnimationDone = true;

        if (AIHandler.instance.isPlayerReady)
            MissionMenuState.instance.currentMissionPopup.gameObject.SetActive(false);
        
    }
    public override void OnExit()
    {
        base.enabled = false;
        inGameMenu.SetActive(false);
    }
	
    public override void OnBack()
    {
        // Pausing is allowed only while InGameButtons[3] is both enabled and active. Otherwise
        // Back does nothing here.
        if (AIHandler.instance.InGameButtons[3].enabled && AIHandler.instance.InGameButtons[3].gameObject.activeSelf)
        {
            // With timeScale set to 0, scaled time stops. resetTime therefore uses
            // realtimeSinceStartup, which keeps advancing while paused, and resetCounter starts at
            // 3.
            Time.timeScale = 0;
            Global.isGamePaused = true;
            AIHandler.instance.isGamePaused = true;
            AIHandler.instance.resetCounter = 3;
            AIHandler.instance.resetTime = Time.realtimeSinceStartup;
            AIHandler.instance.countdown_lable.text = string.Empty;
            AIHandler.instance.enableInGameBtns = false;
            SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
            SoundManager.instance.InGameSoundInterrupt(true);
            this.GetComponent<MenuSystem>().changeState(StateID.PauseMenuState, true);
        }
    }
	
    // Update is called once per frame
    void Update ()
    {
        // Escape is ignored while a video ad has been requested. Before the player is ready and
        // while the fight button shows, Back closes the start popup and returns to level
        // selection. Otherwise it pauses.
        if(Input.GetKeyDown(KeyCode.Escape)&&!AdManager.instance.videoAdShowCalled)
        {
            if (!AIHandler.instance.isPlayerReady && MissionMenuState.instance.gameStartFightButton.activeSelf)
            {
                MissionMenuState.instance.gameStartFightButton.SetActive(false);
                MissionMenuState.instance.currentMissionPopup.SetActive(false);
                this.GetComponent<MenuSystem>().changeState(StateID.LevelSelectionState, false);
            }
            else
                OnBack();
           
        }
        AIHandler.instance.UpdateMe();
    }
	
    void FixedUpdate()
    {
        // Concatenating with string.Empty turns the numeric Global value into text for the label.
        currentScore.text = string.Empty + Global.currentScore;
        currentCoin.text = string.Empty + Global.currentCoin;
        UpdateHighScore();
        Global.totalCoin+=Global.currentCoin;
        AIHandler.instance.FixedUpdateMe();
    }

    void UpdateHighScore()
    {
        // Global.SOLVALORST is the score compared against here and raised to the current score.
        // Because it is overwritten, this block runs again on each tick the score rises past it.
        if (Global.currentScore > Global.SOLVALORST)
        {
            if (Global.ftueEventCalled[(int)FTUEEvent.New_High_Score] && !isHighScoreBeatenFlurryEventCalled)
            {
                FlurryClass.SendGenericEvent(EventName.Progression_Highscore_Beaten, Param1.UDID, Param2.SessionCount.ToString(), Param3.LifeTimeSessionTime.ToString(),
                    Param4.CurrentSessionTime.ToString(), Param5.TopScore.ToString(), Param6.UnlockedTill.ToString(), Param7.LocationNumber.ToString(), Param8.RankID, Param9.EMPTY, Param10.EMPTY);
                isHighScoreBeatenFlurryEventCalled = true;
            }
            Global.beatenHighScoreThisGame = true;
            Global.SOLVALORST = Global.currentScore;
        }
        // The per-level best is saved on every tick it increases, not only at the end of a run.
        if (Global.currentScore > Global.levelHighestScore[Global.levelID])
        {
            Global.levelHighestScore[Global.levelID] = Global.currentScore;
            AIHandler.preMapHighScore = string.Empty + Global.levelHighestScore[Global.levelID];
            Global.SaveLevelHighScore();
            // The bounds check guards the levelsUnlocked lookup. Once the flag is set to true
            // below, this unlock path cannot run again for the same levelID.
            if (Global.levelID < Global.levelsUnlocked.Length && !Global.levelsUnlocked[Global.levelID])
            {
                // Suppose minLevelScore[0] were 500. On level 0, the first tick the best reaches
                // 500 triggers the unlock display and event, sets levelsUnlocked[0], and reports
                // mapLocation[1] as the unlocked location.
                if (Global.levelHighestScore[Global.levelID] >= LevelSelection.minLevelScore[Global.levelID])
                {
                    GetComponent<DeathMenuState>().DisplayNewLevelUnlocked();
                    FlurryClass.SendGenericEvent(EventName.Progression_Location_Unlocked, Param1.UDID, Param2.SessionCount.ToString(), Param3.LifeTimeSessionTime.ToString(),
                    Param4.CurrentSessionTime.ToString(), Param5.TopScore.ToString(), Param6.UnlockedTill.ToString(), Param7.LocationNumber.ToString(), Param8.RankID, Param9.EMPTY, Param10.EMPTY);
                    Global.levelsUnlocked[Global.levelID] = true;
                    Global.SaveUnlockedLevels();
                    // mapLocation must have an entry at levelID + 1, the location after the
                    // current one.
                    AIHandler.mapLocationUnlocked = string.Empty + AIHandler.mapLocation[Global.levelID + 1];
                    AIHandler.scoreRequired = string.Empty + LevelSelection.minLevelScore[Global.levelID];
                    AIHandler.pushFlurryEventForMapUnlock = true;
                }
            }
        }
    }
    public void OnClickPauseGame()
    {
        // Uses the same gate as OnBack. This path also records screen-tracking strings and passes
        // false, where OnBack passes true, to changeState.
        if (AIHandler.instance.InGameButtons[3].enabled && AIHandler.instance.InGameButtons[3].gameObject.activeSelf)
        {
            AIHandler.instance.enableInGameBtns = false;
            Time.timeScale = 0;
            AIHandler.instance.isGamePaused = true;
            Global.isGamePaused = true;
            AIHandler.instance.resetCounter = 3;
            AIHandler.instance.resetTime = Time.realtimeSinceStartup;
            AIHandler.instance.countdown_lable.text = string.Empty;
            SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
            SoundManager.instance.InGameSoundInterrupt(true);
            Global.sourceScreen = "gameplay";
            Global.currentScreen = "game_pause";
            Global.buttonClicked = "pause";
            this.GetComponent<MenuSystem>().changeState(StateID.PauseMenuState, false);
        }
    }

    /// <summary>
    /// Unity calls this when the app gains or loses focus. The logic sits in a public method so it
    /// can also be called directly.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        callOnApplicationFocus(focusStatus);
    }

    public void callOnApplicationFocus(bool isFocused)
    {
        // On losing focus, the score is checked first so a new best is saved before the app goes
        // to the background. Unless Global.dontCheckStateOnInterrupt is set, the session is marked
        // as not in gameplay.
        if (!isFocused)
        {

            UpdateHighScore();
            if (!Global.dontCheckStateOnInterrupt)
            {
                Global.isGamePlayState = false;
                Global.saveGamePlayState();
            }
            if (this.GetComponent<MenuSystem>().CurrentStateID == StateID.InGameMenuState)
            {
                if (AIHandler.instance.isPlayerReady)
                {
                    // For a running game, the pause flags are set and then OnClickPauseGame is
                    // called. That call opens the pause menu only if InGameButtons[3] is enabled
                    // and active. For a game that is already paused and the player still alive,
                    // the pause menu is opened directly. If the player is dead, nothing happens.
                    if (!AIHandler.instance.isGamePaused && !AIHandler.instance.isPlayerDie)
                    {
                        Time.timeScale = 0;
                        AIHandler.instance.isGamePaused = true;
                        Global.isGamePaused = true;
                        AIHandler.instance.resetCounter = 3;
                        AIHandler.instance.resetTime = Time.realtimeSinceStartup;
                        AIHandler.instance.countdown_lable.text = string.Empty;
                        OnClickPauseGame();
                    }
                    else if (!AIHandler.instance.isPlayerDie)
                    {
                        AIHandler.instance.enableInGameBtns = false;
                        Time.timeScale = 0;
                        AIHandler.instance.isGamePaused = true;
                        Global.isGamePaused = true;
                        AIHandler.instance.resetCounter = 3;
                        AIHandler.instance.resetTime = Time.realtimeSinceStartup;
                        AIHandler.instance.countdown_lable.text = string.Empty;
                        SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
                        this.GetComponent<MenuSystem>().changeState(StateID.PauseMenuState, false);
                        AIHandler.instance.resetCounter = 3;
                        AIHandler.instance.resetTime = Time.realtimeSinceStartup;
                        AIHandler.instance.countdown_lable.text = string.Empty;
                    }
                }
            }
        }
        else
        {

            // On regaining focus, isGamePlayState is saved as true only if the current state is
            // in-game or paused.
            if (!Global.dontCheckStateOnInterrupt)
            {
                if (this.GetComponent<MenuSystem>().CurrentStateID == StateID.InGameMenuState || this.GetComponent<MenuSystem>().CurrentStateID == StateID.PauseMenuState)
                {
                    Global.isGamePlayState = true;
                    Global.saveGamePlayState();
                }
            }
        }
    }
}
