/*
 * Turns player input into shared player states and plays the matching animations. Input arrives
 * either from UI button callbacks or from arrow, Space and Up keys polled in UpdateMe. Each press
 * writes Global.currentAnimState, and AnimationStates then turns that state into Animator triggers
 * and speeds taken from AIHandler's per-difficulty arrays. A press that changes state clears
 * enableButton, and Start, OnClickReplay, resetAll and OnLevelWasLoaded set it back to true.
 * Death_Animations turns AIHandler.instance.Death_Anim_ID into a hit state and records a respawn
 * id in Global. Respawn_From_Death_Animations later uses that id to play the matching recovery, or
 * reloads the scene when no id is set.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while still null, so the first InputHandler to wake keeps this slot and
    /// later ones never replace it.
    /// </summary>
    public static InputHandler instance;

    /// <summary>
    /// Revival effect: activated and triggered with "ParticleTrigger" in
    /// Respawn_From_Death_Animations, only when a respawn id is pending and Global.isRevived is
    /// set.
    /// </summary>
    public GameObject particle;

    public Animator particleAnimator;

    //player animation
    public Animator playerAnimator;

    //Player Position
    public Transform player;
    public GameObject shields;
    public GameObject leftShield;
    public GameObject rightShield;
    public Vector2 playerNormalPos;
    public Vector2 playerJumpPos;
    public float jumpSpeed;
    public float leftRotation;
    public float rightRotation;
    bool isJump;
    public Animation anim;
    public Animation anim_shadow;
    public GameObject character;
    public Rigidbody2D rb2d;

    //Idle Animation Clips
    private int Random_Idle_anim_id;

    public GameObject jumpControllerGround;

    /// <summary>
    /// While true, Play_Fighter_Idle_Anim forces idle clip index 1. Any press of an enabled game
    /// button clears it, even a press that leaves the state unchanged, and the reset paths set it
    /// again.
    /// </summary>
    public bool check_Random_anim_id;
    /// <summary>
    /// Filled in Start with three clip names, so any index used by Play_Fighter_Idle_Anim must stay
    /// in 0..2.
    /// </summary>
    public string[] Idle_Anim_Clips;

    /// <summary>
    /// Applies Global.currentAnimState to playerAnimator. Blocks, jumps and the fire-ball hit run
    /// at character_AnimSpeed_Array speed, and the three opening hit states at
    /// death_AnimSpeed_Array speed, both indexed by AIHandler.instance.difficulty_ID. Recoveries
    /// reset speed to 1, and the *_LOOP states and any unlisted state change nothing. Callers set
    /// the state first and guard against re-entering the same state, so a trigger is not set again
    /// while one is already pending.
    /// </summary>
    public void AnimationStates()
    {
        switch (Global.currentAnimState)
        {
            // Idle sets no speed, so the speed left by the previous state stays in effect; only
            // the trigger and an IdleBlendID of 1 are set.
            case PlayerState.IDLE_1:
                //Player Animations
                playerAnimator.SetTrigger("Idle");
                playerAnimator.SetFloat("IdleBlendID", 1f);
                break;

            case PlayerState.LEFT_BLOCK:
                // difficulty_ID must be a valid index into character_AnimSpeed_Array; an
                // out-of-range value throws before the trigger is set.
                playerAnimator.speed = AIHandler.character_AnimSpeed_Array[AIHandler.instance.difficulty_ID];
                //Player Animations
                playerAnimator.SetTrigger("Left_Block");
                break;
            case PlayerState.RIGHT_BLOCK:
                playerAnimator.speed = AIHandler.character_AnimSpeed_Array[AIHandler.instance.difficulty_ID];
                //Player Animations
                playerAnimator.SetTrigger("Right_Block");
                break;
            case PlayerState.JUMP:
                playerAnimator.speed = AIHandler.character_AnimSpeed_Array[AIHandler.instance.difficulty_ID];
                //Player Animations
                playerAnimator.SetTrigger("Jump");
                break;
            case PlayerState.JUMP_BLOCK:
                playerAnimator.speed = AIHandler.character_AnimSpeed_Array[AIHandler.instance.difficulty_ID];
                //Player Animations
                playerAnimator.SetTrigger("Jump_Block");
                break;

            //BEHAVIOURS ANIMATIONS
            case PlayerState.FIRE_BALL_HIT:
                playerAnimator.speed = AIHandler.character_AnimSpeed_Array[AIHandler.instance.difficulty_ID];
                //Player Animations
                playerAnimator.SetTrigger("Burn_Player");
                break;

            //LEFT HIT STATES
            case PlayerState.LEFT_UP_HIT:
                // Opening hit of a death, played at the difficulty's death speed; that speed stays
                // until a later state sets it again, e.g. LEFT_HIT_TO_IDLE sets 1.
                playerAnimator.speed = AIHandler.death_AnimSpeed_Array[AIHandler.instance.difficulty_ID];
                //Player Animations
                playerAnimator.SetTrigger("LeftHitPart1");
                break;

            case PlayerState.LEFT_UP_HIT_LOOP:
                //nothing to do as pair of Left_UP_HIT
                break;

            case PlayerState.LEFT_HIT_TO_IDLE:
                // Recovery always runs at speed 1, whatever the difficulty, undoing the death
                // speed set by LEFT_UP_HIT.
                playerAnimator.speed = 1;
                //Player Animations
                playerAnimator.SetTrigger("LeftHitToIdle");
                break;

            //RIGHT HIT STATES
            case PlayerState.RIGHT_UP_HIT:
                playerAnimator.speed = AIHandler.death_AnimSpeed_Array[AIHandler.instance.difficulty_ID];
                //Player Animations
                playerAnimator.SetTrigger("RightHitPart1");
                break;

            case PlayerState.RIGHT_UP_HIT_LOOP:
                //nothing to do as pair of Right_UP_HIT
                break;

            case PlayerState.RIGHT_HIT_TO_IDLE:
                playerAnimator.speed = 1;
                //Player Animations
                playerAnimator.SetTrigger("RightHitToIdle");
                break;

            //DOWN HIT STATES
            case PlayerState.DOWN_HIT:
                playerAnimator.speed = AIHandler.death_AnimSpeed_Array[AIHandler.instance.difficulty_ID];
                //Player Animations
                playerAnimator.SetTrigger("ChariotHitPart1");
                break;

            case PlayerState.DOWN_HIT_LOOP:
                //nothing to do as pair of Down_HIT
                break;

            case PlayerState.DOWN_HIT_TO_IDLE:
                playerAnimator.speed = 1;
                //Player Animations
                playerAnimator.SetTrigger("ChariotHitToIdle");
                break;
        }
    }


    //button handler
    public MenuSystem menusystem;
    /// <summary>
    /// Gate shared by all three action buttons: a press that changes state clears it, and later
    /// presses are ignored until a reset path sets it true.
    /// </summary>
    public bool enableButton = true;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {

        Is_Play_Death_Loop = false;
        Global.Respawn_From_Death_Anim_ID = -1;
        enableButton = true;
        check_Random_anim_id = true;

        Idle_Anim_Clips = new string[] { "FIGHTER", "FIGHTER ETCHING_01", "FIGHTER IDLE_02" };
    }

    public bool left_Clicked;
    public bool right_Clicked;

    /// <summary>
    /// Left shield press. It needs enableButton, AIHandler.instance.enableInGameBtns and
    /// InGameButtons[0] enabled. The sound plays even when already in LEFT_BLOCK, but the state,
    /// animation and button lock change only when the state differs.
    /// </summary>
    public void OnClickLeft()
    {
        if (enableButton && AIHandler.instance.enableInGameBtns)
        {
            if (AIHandler.instance.InGameButtons[0].enabled)
            {
                SoundManager.instance.PlaySoundState(SoundState.SHIELD_BTN);
                if (Global.currentAnimState != PlayerState.LEFT_BLOCK)
                {
#region IsTutorial
                    // In a paused tutorial step, the press records how long the step took,
                    // restarts the step timer and disables this button. It then turns the jump and
                    // right buttons and the jump arrow white, resumes the animator and hides hint
                    // hand 0.
                    if (Global.isTutorial)
                    {

                        if (AIHandler.instance.stopInTutorial)
                        {
                            AIHandler.tutorialDuration = Time.time - AIHandler.tutorialStartTime;
                            AIHandler.tutorialStartTime = Time.time;
                            AIHandler.instance.InGameButtons[0].enabled = false;
                            // Color is a struct, so a copy is edited and written back; only RGB
                            // are set to 1, alpha keeps its current value.
                            Color c = AIHandler.instance.InGameButtons[2].image.color;
                            c.r = 1;
                            c.g = 1;
                            c.b = 1;
                            AIHandler.instance.InGameButtons[2].image.color = c;
                            AIHandler.instance.jumpArrow.color = c;
                            Color d = AIHandler.instance.InGameButtons[1].image.color;
                            d.r = 1;
                            d.g = 1;
                            d.b = 1;
                            AIHandler.instance.InGameButtons[1].image.color = d;

                            playerAnimator.enabled = true;
                            AIHandler.instance.stopInTutorial = false;
                            AIHandler.instance.handAnimator[0].enabled = false;
                            AIHandler.instance.handObject[0].SetActive(false);

                        }

                    }
#endregion
                    // State is written before AnimationStates runs, since that method reads only
                    // Global.currentAnimState.
                    Global.currentAnimState = PlayerState.LEFT_BLOCK;

                    AnimationStates();
                    enableButton = false;
                }
                check_Random_anim_id = false;


            }
        }
    }
    /// <summary>
    /// Mirror of OnClickLeft using InGameButtons[1], RIGHT_BLOCK and hint hand 1; its tutorial step
    /// whitens buttons 2 and 0 and the jump arrow.
    /// </summary>
    public void OnClickRight()
    {
        if (enableButton && AIHandler.instance.enableInGameBtns)
        {
            if (AIHandler.instance.InGameButtons[1].enabled)
            {
                SoundManager.instance.PlaySoundState(SoundState.SHIELD_BTN);
                if (Global.currentAnimState != PlayerState.RIGHT_BLOCK)
                {
#region IsTutorial
                    if (Global.isTutorial)
                    {

                        if (AIHandler.instance.stopInTutorial)
                        {
                            AIHandler.tutorialDuration = Time.time - AIHandler.tutorialStartTime;
                            AIHandler.tutorialStartTime = Time.time;
                            AIHandler.instance.InGameButtons[1].enabled = false;
                            Color c = AIHandler.instance.InGameButtons[2].image.color;
                            c.r = 1;
                            c.g = 1;
                            c.b = 1;
                            AIHandler.instance.InGameButtons[2].image.color = c;
                            AIHandler.instance.jumpArrow.color = c;
                            Color d = AIHandler.instance.InGameButtons[0].image.color;
                            d.r = 1;
                            d.g = 1;
                            d.b = 1;
                            AIHandler.instance.InGameButtons[0].image.color = d;

                            playerAnimator.enabled = true;
                            AIHandler.instance.stopInTutorial = false;
                            AIHandler.instance.handAnimator[1].enabled = false;
                            AIHandler.instance.handObject[1].SetActive(false);
                        }

                    }
#endregion
                    Global.currentAnimState = PlayerState.RIGHT_BLOCK;
                    AnimationStates();
                    enableButton = false;

                }
                check_Random_anim_id = false;
            }
        }
    }

    /// <summary>
    /// Jump press, with the same gates as the shield buttons applied to InGameButtons[2]; the jump
    /// sound plays before the state checks.
    /// </summary>
    public void OnClickJump()
    {
        if (enableButton && AIHandler.instance.enableInGameBtns)
        {
            if (AIHandler.instance.InGameButtons[2].enabled)
            {
                SoundManager.instance.PlaySoundState(SoundState.JUMP);
                // currentAINumber chooses the move: 2 or less plays JUMP, higher plays JUMP_BLOCK
                // (e.g. 3 or 4 take the else branch).
                if (AIHandler.instance.currentAINumber <= 2)
                {
                    if (Global.currentAnimState != PlayerState.JUMP)
                    {
#region IsTutorial
                        if (Global.isTutorial)
                        {

                            // The jump tutorial step whitens only the left and right buttons and
                            // restores hint hand 2.
                            if (AIHandler.instance.stopInTutorial)
                            {
                                AIHandler.tutorialDuration = Time.time - AIHandler.tutorialStartTime;
                                AIHandler.tutorialStartTime = Time.time;
                                AIHandler.instance.InGameButtons[2].enabled = false;
                                Color c = AIHandler.instance.InGameButtons[0].image.color;
                                c.r = 1;
                                c.g = 1;
                                c.b = 1;
                                AIHandler.instance.InGameButtons[0].image.color = c;
                                Color d = AIHandler.instance.InGameButtons[1].image.color;
                                d.r = 1;
                                d.g = 1;
                                d.b = 1;
                                AIHandler.instance.InGameButtons[1].image.color = d;

                                playerAnimator.enabled = true;
                                AIHandler.instance.stopInTutorial = false;
                                AIHandler.instance.handAnimator[2].enabled = false;
                                AIHandler.instance.handObject[2].SetActive(false);
                            }

                        }
#endregion
                        Global.currentAnimState = PlayerState.JUMP;
                        AnimationStates();
                        enableButton = false;



                    }
                }
                else
                {

                    if (Global.currentAnimState != PlayerState.JUMP_BLOCK)
                    {

                        // Tutorial handling for JUMP_BLOCK depends on the level: level 1 checks
                        // the bomb tutorial flag, level 2 the dragon flag plus spawnDragon. Other
                        // levels go straight to the state change.
                        switch (Global.levelID)
                        {
                            case 1:
                                if (Global.isTutorialForBomb)
                                {

                                    if (AIHandler.instance.stopInTutorial)
                                    {
                                        AIHandler.instance.InGameButtons[2].enabled = false;
                                        Color c = AIHandler.instance.InGameButtons[0].image.color;
                                        c.r = 1;
                                        c.g = 1;
                                        c.b = 1;
                                        AIHandler.instance.InGameButtons[0].image.color = c;
                                        Color d = AIHandler.instance.InGameButtons[1].image.color;
                                        d.r = 1;
                                        d.g = 1;
                                        d.b = 1;
                                        AIHandler.instance.InGameButtons[1].image.color = d;

                                        playerAnimator.enabled = true;
                                        AIHandler.instance.stopInTutorial = false;
                                        AIHandler.instance.handAnimator[2].enabled = false;
                                        AIHandler.instance.handObject[2].SetActive(false);
                                        // Level 1 also restores Time.timeScale to 1 and clears
                                        // stopTimeScaleToBeOne. tutorialDuration is recorded only
                                        // when currentAINumber is 4, and the step timer is not
                                        // restarted on this path.
                                        Time.timeScale = 1;
                                        AIHandler.instance.stopTimeScaleToBeOne = false;
                                        if (AIHandler.instance.currentAINumber == 4)
                                        {
                                            AIHandler.tutorialDuration = Time.time - AIHandler.tutorialStartTime;
                                        }
                                    }

                                }
                                break;
                            case 2:
                                if (Global.isTutorialForDragon && AIHandler.instance.spawnDragon)
                                {

                                    if (AIHandler.instance.stopInTutorial)
                                    {
                                        AIHandler.instance.InGameButtons[2].enabled = false;
                                        Color c = AIHandler.instance.InGameButtons[0].image.color;
                                        c.r = 1;
                                        c.g = 1;
                                        c.b = 1;
                                        AIHandler.instance.InGameButtons[0].image.color = c;
                                        Color d = AIHandler.instance.InGameButtons[1].image.color;
                                        d.r = 1;
                                        d.g = 1;
                                        d.b = 1;
                                        AIHandler.instance.InGameButtons[1].image.color = d;

                                        playerAnimator.enabled = true;
                                        AIHandler.instance.stopInTutorial = false;
                                        AIHandler.instance.handAnimator[2].enabled = false;
                                        AIHandler.instance.handObject[2].SetActive(false);
                                        // Level 2 records tutorialDuration on every resumed step
                                        // but, unlike the JUMP path, does not restart
                                        // tutorialStartTime.
                                        AIHandler.tutorialDuration = Time.time - AIHandler.tutorialStartTime;
                                    }

                                }
                                break;
                        }


                        Global.currentAnimState = PlayerState.JUMP_BLOCK;
                        AnimationStates();
                        enableButton = false;

                    }

                }

                // Cleared for any press of the enabled jump button, whichever branch ran and
                // whether or not the state changed.
                check_Random_anim_id = false;

            }

        }
    }

    public void OnClickPlayButton()
    {
        // The coroutine is started on AIHandler.instance, so its lifetime is tied to that object
        // rather than to this one.
        AIHandler.instance.StartCoroutine(AIHandler.instance.StartGamePlay());
    }

    public bool play_Respawn_Anim;
    public bool Is_Play_Death_Loop;

    //MENU:: Additional  Button Functions
    public void OnClickReplay()
    {
        // Replay zeroes the score, reopens input, clears the pending death id, resets gameplay and
        // the revive flag, then plays the recovery for the stored respawn id. Because isRevived is
        // cleared first, the revival particle does not play here.
        Global.currentScore = 0;
        Is_Play_Death_Loop = false;

        enableButton = true;
        check_Random_anim_id = true;
        AIHandler.instance.Death_Anim_ID = -1;
        AIHandler.instance.Reset_GamePlay();
        Global.isRevived = false;
        Respawn_From_Death_Animations();
        menusystem.GetComponent<DeathMenuState>().OnExit();
        // Invoke finds ReplayGame by its name, so renaming that method breaks this call; the 1.5 s
        // delay lets the recovery animation start before the scene reload.
        Invoke("ReplayGame", 1.5f);
    }

    public void ReplayGame()
    {
        EnergySystem.instance.LoadSceneWithEnergySystem();
    }

    /// <summary>
    /// Same reset as replay, but with no recovery animation or scene load; it calls
    /// ResetAllGameData and resetAndDisableArrow instead of Reset_GamePlay.
    /// </summary>
    public void resetAll()
    {
        Global.currentScore = 0;
        Is_Play_Death_Loop = false;

        enableButton = true;
        check_Random_anim_id = true;
        AIHandler.instance.Death_Anim_ID = -1;
        AIHandler.instance.ResetAllGameData();
        AIHandler.instance.resetAndDisableArrow();
        Global.isRevived = false;
    }

    #region AIHandler Reset and Player Controls

    /// <summary>
    /// Not a Unity message, so it runs only when another caller invokes it. When layer 0 is in
    /// "FIGHTER IDLE", the state returns to IDLE_1 without calling AnimationStates, so a later
    /// press of the same move counts as a change. Keys then map to the same handlers as the
    /// buttons.
    /// </summary>
    public void UpdateMe()
    {
        if (playerAnimator != null)
        {
            if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("FIGHTER IDLE"))
            {
                Global.currentAnimState = PlayerState.IDLE_1;
            }
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            OnClickLeft();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            OnClickRight();
        }
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            OnClickJump();
        }

    }

    /// <summary>
    /// Plays an idle clip on the legacy Animation only when none is playing and
    /// AIHandler.isGameStart is set. With check_Random_anim_id true the index becomes 1; otherwise
    /// the last stored index is reused, 0 if never set. PlayMode.StopAll stops other clips on anim
    /// first.
    /// </summary>
    private void Play_Fighter_Idle_Anim()
    {
        if (!anim.isPlaying)
        {
            if (AIHandler.isGameStart)
            {
                if (check_Random_anim_id)
                {
                    Random_Idle_anim_id = 1;
                }
                anim.Play(Idle_Anim_Clips[Random_Idle_anim_id], PlayMode.StopAll);
            }
        }
    }

    //player controllers on death and restarts
    public void Death_Animations()
    {

        // Acts only after the game has stopped. It maps Death_Anim_ID 0 to RIGHT_UP_HIT, 1 to
        // LEFT_UP_HIT, 2 to DOWN_HIT and 3 to 5 to FIRE_BALL_HIT, and stores a respawn id. It then
        // resets Death_Anim_ID to -1, so repeated calls do nothing more; -1 or any other id
        // changes nothing.
        if (!AIHandler.isGameStart)
        {
            switch (AIHandler.instance.Death_Anim_ID)
            {
                case 0:
                    if (Global.currentAnimState != PlayerState.RIGHT_UP_HIT)
                    {
                        Global.currentAnimState = PlayerState.RIGHT_UP_HIT;
                        AnimationStates();
                    }
                    Global.Respawn_From_Death_Anim_ID = 0;
                    AIHandler.instance.Death_Anim_ID = -1;
                    break;

                case 1:
                    if (Global.currentAnimState != PlayerState.LEFT_UP_HIT)
                    {
                        Global.currentAnimState = PlayerState.LEFT_UP_HIT;
                        AnimationStates();
                    }
                    Global.Respawn_From_Death_Anim_ID = 1;
                    AIHandler.instance.Death_Anim_ID = -1;
                    break;

                case 2:
                    if (Global.currentAnimState != PlayerState.DOWN_HIT)
                    {
                        Global.currentAnimState = PlayerState.DOWN_HIT;
                        AnimationStates();
                    }
                    Global.Respawn_From_Death_Anim_ID = 2;
                    AIHandler.instance.Death_Anim_ID = -1;
                    break;

                case 3:
                case 4:
                case 5:
                    if (Global.currentAnimState != PlayerState.FIRE_BALL_HIT)
                    {
                        Global.currentAnimState = PlayerState.FIRE_BALL_HIT;
                        AnimationStates();
                    }
                    // All three fire-ball ids share respawn id 5; for example Death_Anim_ID 4
                    // stores 5, which the respawn switch treats like 2 and answers with
                    // DOWN_HIT_TO_IDLE.
                    Global.Respawn_From_Death_Anim_ID = 5;
                    AIHandler.instance.Death_Anim_ID = -1;
                    break;
            }
        }
    }
    #endregion
    #region Level_Scene_To_MainMenu_Scene_Code
    /// <summary>
    /// Re-enables the in-game buttons and shows the revival effect when a respawn id is pending and
    /// the player is revived. It then plays the recovery for that id: 0 gives RIGHT_HIT_TO_IDLE, 1
    /// gives LEFT_HIT_TO_IDLE, and 2 to 5 give DOWN_HIT_TO_IDLE. Every branch resets the id to -1
    /// and saves it; -1 or an unknown id also reloads the scene.
    /// </summary>
    public void Respawn_From_Death_Animations()
    {
       
        // InGameButtons must hold at least four entries; indices 0, 1 and 2 are the left, right
        // and jump buttons used by the click handlers.
        AIHandler.instance.InGameButtons[0].enabled = true;
        AIHandler.instance.InGameButtons[1].enabled = true;
        AIHandler.instance.InGameButtons[2].enabled = true;
        AIHandler.instance.InGameButtons[3].enabled = true;

        if (Global.Respawn_From_Death_Anim_ID != -1  && Global.isRevived)
        {
            particle.SetActive(true);
            particleAnimator.SetTrigger("ParticleTrigger");
        }

        switch (Global.Respawn_From_Death_Anim_ID)
        {
            case 0:
                if (Global.currentAnimState != PlayerState.RIGHT_HIT_TO_IDLE)
                {
                    Global.currentAnimState = PlayerState.RIGHT_HIT_TO_IDLE;
                    AnimationStates();
                }

                Global.Respawn_From_Death_Anim_ID = -1;
                Global.SaveRespawnFromDeathPrefs();
                break;
            case 1:
                if (Global.currentAnimState != PlayerState.LEFT_HIT_TO_IDLE)
                {
                    Global.currentAnimState = PlayerState.LEFT_HIT_TO_IDLE;
                    AnimationStates();
                }

                Global.Respawn_From_Death_Anim_ID = -1;
                Global.SaveRespawnFromDeathPrefs();
                break;
            case 2:
            case 3:
            case 4:
            case 5:
                if (Global.currentAnimState != PlayerState.DOWN_HIT_TO_IDLE)
                {
                    Global.currentAnimState = PlayerState.DOWN_HIT_TO_IDLE;
                    AnimationStates();
                }

                Global.Respawn_From_Death_Anim_ID = -1;
                Global.SaveRespawnFromDeathPrefs();
                break;

            default:
                Debug.Log("Default");
                Global.Respawn_From_Death_Anim_ID = -1;
                Global.SaveRespawnFromDeathPrefs();
                EnergySystem.instance.LoadSceneWithEnergySystem();
                break;
        }

    }
    #endregion

    //called right after Awake on each scene you load
    void OnLevelWasLoaded(int level)
    {

        // Reopens input, clears the pending death id and resets AIHandler's gameplay and arrows
        // after each load; Global.Respawn_From_Death_Anim_ID is left as it was.
        Is_Play_Death_Loop = false;

        enableButton = true;
        check_Random_anim_id = true;
        AIHandler.instance.Death_Anim_ID = -1;
        AIHandler.instance.Reset_GamePlay();
        AIHandler.instance.Reset_All_Arrows_Up_Down();

    }
}
