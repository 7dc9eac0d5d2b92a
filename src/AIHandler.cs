/*
 * Runs the enemy side of play on three levels: it chooses each attack, plays the thrower's
 * animation, moves the projectile, reacts to each collision a projectile reports, scores kills,
 * and advances waves and difficulty, bringing a dragon in and out on level 2. Start,
 * ResetAllGameData and Reset_GamePlay set a run up, and OnClickFightButton then StartGamePlay set
 * isGameStart. After that another object must call UpdateMe and FixedUpdateMe repeatedly, since
 * Unity does not call methods with those names itself. Only one attack is in flight at a time:
 * ShootPlayer sets isShoot and currentAINumber, UpdateMe launches the projectile, FixedUpdateMe or
 * a bomb animator moves it, and the collision handlers call ResetArrows, which clears isShoot so
 * the next ShootPlayer can choose again. Kills feed Check_For_Next_Wave, which starts a wave
 * break, and UpdateMe then steps difficulty_ID, the index into the static speed and count tables.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AIHandler : MonoBehaviour
{

    /// <summary>
    /// Dragon tuning shared by all instances. CheckDragonForSpawn gives the n-th dragon of a run
    /// dragonBaseHP + dragonHealthIncrementHP × n health, capped at maxDragonHP, and spawns one
    /// when inGameWaveCounter is a multiple of dragonSpawninterval. With these values the first
    /// dragon has 7 health, then 9, 11 and 13, and every dragon from the fifth on has 15.
    /// </summary>
    public static int dragonBaseHP = 5;
    public static int dragonSpawninterval = 5;
    public static int maxDragonHP = 15;
    public static int dragonHealthIncrementHP = 2;
    /// <summary>
    /// Points added to Total_Enemies_Killed and Global.totalScoreCounter for each kind of kill: a
    /// spear returned into its tower, a chariot projectile reaching the other chariot, a bomb
    /// returned into its tower, and the killing blow on a dragon. A dragon hit that does not kill
    /// adds a flat 1 instead of dragonScore.
    /// </summary>
    public static int spearmanScore = 1;
    public static int crossbowmanScore = 2;
    public static int cannoneerScore = 1;
    public static int dragonScore = 1;

    /// <summary>
    /// Time stamps taken from Time.time. Start records GamePlayStartTime and tutorialStartTime, and
    /// each fireball launch sets tutorialStartTime again.
    /// </summary>
    public static float GamePlayStartTime = 0;
    public static float tutorialStartTime = 0;
    public static float tutorialEndTime = 0;
    public static float GamePlayDuration = 0;
    public static float tutorialDuration = 0;

    public static string[] mapLocation = { "Spear Fear", "Cannon Kaboom", "Dragon Burp" };
    /// <summary>
    /// Set by GameOver to the DeathTypeSTR entry for the attack that ended the run.
    /// </summary>
    public static string DeathType = string.Empty;

    public static string mapLocationUnlocked = string.Empty;
    public static string scoreRequired = string.Empty;
    public static string preMapHighScore = string.Empty;
    /// <summary>
    /// Health of the latest dragon as text, written by CheckDragonForSpawn.
    /// </summary>
    public static string dragonMaxHealth = string.Empty;
    public static bool pushFlurryEventForMapUnlock = false;

    /// <summary>
    /// Values that PlayAnimation stores in ENEMY_ID: SOLDIER for a tower spear, CHARIOT for the
    /// chariot pair.
    /// </summary>
    public const int SOLDIER = 0;
    public const int CHARIOT = 1;

    /// <summary>
    /// Static handle set by Awake to the first AIHandler that wakes.
    /// </summary>
    public static AIHandler instance;

    public ParticleSystem dragonHit, dashPuffLeftSpawn, dashPuffRightSpawn, shieldHit;

    public Transform dragonHealthBar;
    public BoxCollider2D dragonCollider;
    public BoxCollider2D towerRightCollider;
    public BoxCollider2D towerLeftCollider;

    /// <summary>
    /// Set to true by Stay and StayOnTarget when a dragon move ends; it is not cleared in this
    /// class.
    /// </summary>
    public bool isDragonOnPos;
    public float bombSpeed;
    public int difficulty_ID;
    /// <summary>
    /// Fireball speed used by FixedUpdateMe, reloaded from fireBallSpeedArray whenever
    /// difficulty_ID changes.
    /// </summary>
    float dragonFireBallSpeed;

    /// <summary>
    /// Per-difficulty tables indexed by difficulty_ID. UpdateMe can raise difficulty_ID to 19, so
    /// each table needs at least 20 entries. They are static and must already be filled when
    /// Reset_GamePlay reads index 0.
    /// </summary>
    public static float[] spear_speed_Array;
    public static float[] bombSpeedArray;
    public static float[] fireBallSpeedArray;

    public GameObject dragon;
    public Animator dragonAnimator;
    public Animator bomb_RT_Animator;
    public Animator bomb_LT_Animator;

    /// <summary>
    /// Hits the current dragon can still take. CheckDragonForSpawn sets it, each fireball returned
    /// into the dragon removes one, and the dragon is defeated when it reaches 0.
    /// </summary>
    public int dragonHealth;

    /// <summary>
    /// Wave count used only for dragon timing. It starts at 1, and Check_For_Next_Wave does not
    /// advance it while a dragon is present, so a dragon cannot trigger another one. With
    /// dragonSpawninterval at 5, the first dragon arrives when the fourth wave ends and the count
    /// reaches 5.
    /// </summary>
    public int inGameWaveCounter;

    /// <summary>
    /// Dragons spawned this run; the count raises each new dragon's health.
    /// </summary>
    int dragonSpawnCounter;

    /// <summary>
    /// spawnDragon is true from a dragon's arrival until DragonGoing, and fireball attacks can only
    /// be chosen while it is set. spawnLeft and spawnRight mark the side the dragon is flying in
    /// from, and ShootPlayer waits while either is set and moveDragon is true.
    /// </summary>
    public bool spawnDragon;
    public bool isDragonGoing;

    public bool moveDragon;
    public bool spawnLeft, spawnRight;
    /// <summary>
    /// Set when the bomb tutorial freezes play with timeScale 0, so the resume countdown in
    /// getReady restores timeScale 0 instead of 1.
    /// </summary>
    public bool stopTimeScaleToBeOne = false;

    public float dragonMoveSpeed = 1.0f;

    public GameObject dragonSpawnPosL, dragonSpawnPosR;
    public GameObject dragonTargetPosL, dragonTargetPosR;
    public Transform target;

    public ParticleSystem fireBallParticle;

    /// <summary>
    /// Tutorial cursor into currentAINumberTutorialSequence. ShootPlayer decrements it before each
    /// read and ends the tutorial once it equals the level's end value. Level 0 counts from 3 to 0
    /// and plays 2, 0, 1 (chariots, right spear, left spear). Level 1 counts from 5 to 3 and plays
    /// 3, 4 (right bomb, then left bomb). Level 2 counts from 6 to 5 and plays 5, the fireball.
    /// </summary>
    int tutorialIndexCounter = 3;
    int[] currentAINumberTutorialSequence = new int[] { 1, 0, 2, 4, 3, 5 };

    public ParticleSystem bombParticleR;
    public ParticleSystem bombParticleL;
    public ParticleSystem blastParticle;
    public ParticleSystem towerBlastParticleR, towerBlastParticleL;
    public GameObject blastImpactBG2, blastImpactBG3;
    public SpriteRenderer burnedImpactBG2, burnedImpactBG3;

    public Transform HighScoreText;
    public ParticleSystem[] highScoreParticle;
    GUIStyle style = new GUIStyle();

    public Animator[] handAnimator;
    public GameObject[] handObject;
    public Animator playerAnimator;

    public Button[] InGameButtons;
    public Image jumpArrow;

    /// <summary>
    /// Projectiles by slot: 0 is the right tower spear, 1 the left tower spear, 2 and 3 the chariot
    /// pair, 4 the right bomb, 5 the left bomb and 6 the fireball. currentAINumber runs from 0 to
    /// 5, so code for bombs and the fireball reads slot currentAINumber + 1.
    /// </summary>
    public Transform[] aiObjects;
    public Vector2[] aiObjectResetPos;
    public Vector2[] aiChariots;
    
    /// <summary>
    /// Launch flags read by UpdateMe. This class only ever clears them, so a throw waits until some
    /// other caller sets the matching flag to true; ResetArrows clears all three.
    /// </summary>
    public bool Throw_Spear, Throw_FireBall, throw_Bomb;
    public bool playDragonExitAnim;
    public bool playHovringAnim;
    public Animator
    RT_Enemy_Animator,
    LT_Enemy_Animator,
    L_Chariot,
    R_Chariot;

    public float spear_speed;
    public float shootWaitTime;

    /// <summary>
    /// Static master switch. StartGamePlay sets it, and GameOver and Reset_GamePlay clear it. While
    /// it is false, UpdateMe starts no attacks and ResetArrows does nothing.
    /// </summary>
    public static bool isGameStart = false;
    /// <summary>
    /// True from the moment an attack is chosen until it is resolved. ShootPlayer sets it and
    /// returns early while it is set, and ResetArrows is the only method that clears it.
    /// </summary>
    public bool isShoot;
    /// <summary>
    /// True during the break between waves. Check_For_Next_Wave sets it, and UpdateMe clears it
    /// once Wave_Delay_Time seconds have passed.
    /// </summary>
    public bool wait_For_Wave = false;
    /// <summary>
    /// Resume countdown used by getReady: it shows 3, 2, 1, then GO at 0, and play resumes at -1.
    /// </summary>
    public int resetCounter = 3;
    /// <summary>
    /// Multiplier for the next score milestone. The excitement animation plays at the first wave
    /// end where the score reaches counter × 25, so at 25, then 50, then 75.
    /// </summary>
    int counter = 1;
    /// <summary>
    /// Cleared in tutorials so that a tutorial run cannot trigger the new-high-score effects.
    /// </summary>
    bool canBeatHighScore = true;

    /// <summary>
    /// The current attack: 0 right spear, 1 left spear, 2 chariots, 3 right bomb, 4 left bomb, 5
    /// fireball. prevAINumber holds the attack before it, which ShootPlayer uses to stop two bombs
    /// coming from the same side in a row.
    /// </summary>
    public int currentAINumber;
    public int prevAINumber;
    /// <summary>
    /// Set by PlayAnimation and cleared at launch. While it is true, UpdateMe plays the throw
    /// animation for currentAINumber and waits for the launch flag.
    /// </summary>
    public bool isPlayChariotAnimation;

    /// <summary>
    /// Time.time when the wave break began, and the length of the break in seconds. Both use scaled
    /// time, so the break does not advance while timeScale is 0.
    /// </summary>
    public float time_gap_counter;
    public float Wave_Delay_Time;

    /// <summary>
    /// Direction passed to Translate for spears and the fireball. Spears use Vector2.left; the
    /// fireball uses minus its up vector on the way in and plus it after a shield block.
    /// </summary>
    Vector2 aiDirection;

    /// <summary>
    /// True while a projectile is in flight; FixedUpdateMe moves projectiles only while it is set.
    /// </summary>
    public bool isAIWorking;

    /// <summary>
    /// Resting rotation of the tower spears in degrees, set to 20 by Reset_GamePlay. A shield block
    /// turns a spear to 179 plus this value.
    /// </summary>
    int arrowRotation;

    /// <summary>
    /// Shuffled indexes into the wave-end text arrays, and the position of the next one to show.
    /// When every index has been used, the array is reshuffled and the position goes back to 0.
    /// </summary>
    int[] random_wave_txtid;
    int random_wave_txtid_counter;

    /// <summary>
    /// One-shot flags, set when an attack is chosen. UpdateMe clears each one right after firing
    /// the matching animator trigger, so each trigger fires once per attack.
    /// </summary>
    bool
        play_Anim_RT,
        play_Anim_LT,
        play_Anim_RB,
        play_Anim_LB,
        play_Anim_FireBall;

    public Renderer
        renderer_RT,
        renderer_LT,
        renderer_RB,
        renderer_LB,
        renderer_FireBall,
        renderer_BombR,
        renderer_BombL;

    public int ENEMY_ID;
    public bool is_paused_for_delay;

    public int Random_Delay;
    public float character_anim_speed;
    public float enemy_anim_speed;
    public float death_anim_speed;

    public int Death_Anim_ID;

    /// <summary>
    /// Kills in the current wave, compared with maxEnemies_Array[difficulty_ID], and the run score,
    /// which is copied into Global.currentScore.
    /// </summary>
    public int Enemies_Killed_in_curr_wave;
    public int Total_Enemies_Killed;

    /// <summary>
    /// More per-difficulty tables. maxEnemies_Array holds the number of kills that ends a wave, and
    /// the animation tables set animator speeds. The 20-entry rule of the speed tables applies to
    /// these too.
    /// </summary>
    public static int[] maxEnemies_Array;
    public static float[] death_AnimSpeed_Array;
    public static float[] character_AnimSpeed_Array;
    public static float[] enemy_AnimSpeed_Array;

    /// <summary>
    /// Paired head and sub-head lines for wave ends. The same index picks from both arrays, so the
    /// entries must line up and the arrays must be the same length.
    /// </summary>
    public string[] wave_end_text_Array_1;
    public string[] wave_end_text_Array_2;

    /// <summary>
    /// Per-difficulty flags. When the entry for the next difficulty is set, the wave end shows a
    /// blinking SPEED UP message instead of the usual lines.
    /// </summary>
    public static bool[] wave_SpeedUp_Array;

    float[,] aiObjects_Position;

    public ParticleSystem whoosh_TR, whoosh_TL, whoosh_DL, whoosh_DR;

    public MenuSystem menusystem;

    /// <summary>
    /// Local pause flag. getReady runs its resume countdown while this flag is set and
    /// Global.isGamePaused has been cleared, and clears it when the countdown ends.
    /// </summary>
    public bool isGamePaused;

    public bool enableInGameBtns;
    public Text countdown_lable;

    public Text waveTextHead, waveTextSubHead;

    public BoxCollider2D playerCollider;

    public string[] Death_Msgs;

    public int Death_Msg_ID;

    public Text Death_Label;

    /// <summary>
    /// Number of wave-end text indexes in play for this level; Reset_GamePlay sets it.
    /// </summary>
    public int wave_end_txt_range;

    public bool showIAPRevive = false;

    /// <summary>
    /// Time.realtimeSinceStartup at the last countdown tick. Using real time keeps the countdown
    /// running while timeScale is 0.
    /// </summary>
    public float resetTime;

    /// <summary>
    /// Records which wave labels getReady hid during the countdown, so that only those are shown
    /// again afterwards.
    /// </summary>
    bool waveEnabled;
    bool subWaveEnabled;

    public bool isPlayerDie;

    /// <summary>
    /// Ensures the high-score effects play at most once per run.
    /// </summary>
    bool isExiteAnimPlayed;
    public GameObject reviveShield;

    /// <summary>
    /// Values Start records at the beginning of a run: attemptCounter is Global.deathCounterShowAd
    /// + 1, and highScoreForCheckAd is the level's best score at that moment.
    /// </summary>
    public int attemptCounter;
    public int highScoreForCheckAd;

    public Animator MissionpopupAnimator;
    public bool isPlayerReady;


    /// <summary>
    /// Stores the first instance in the static handle; a later instance leaves it alone. Unity's
    /// overloaded == treats a destroyed object as null, so if the stored handler has been
    /// destroyed, the next instance to wake takes its place.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    /// <summary>
    /// Puts each projectile at its home position and then runs Reset_GamePlay. The table has seven
    /// rows, one per aiObjects slot, so aiObjects can have at most seven entries and
    /// aiObjectResetPos must have at least as many as aiObjects. ResetArrows and the other reset
    /// methods return projectiles to these stored positions.
    /// </summary>
    public void ResetAllGameData()
    {
        aiObjects_Position = new[,]
        {
            { -2.38f, -0.88f },

            { -2.38f, -0.88f },

            { -1.62f, 0.29f },

            { -1.62f, 0.29f },

            { 0.07f, 3.03f },

            { 0.4f, 3.15f },

            { 0.0f, 4.70f }
        };

        // aiObjectResetPos holds structs, so each element is written in place through its index.
        for (int i = 0; i < aiObjects.Length; i++)
        {
            aiObjectResetPos[i].x = aiObjects_Position[i, 0];
            aiObjectResetPos[i].y = aiObjects_Position[i, 1];
            aiObjects[i].localPosition = aiObjectResetPos[i];
        }

        Reset_GamePlay();
    }

    // Use this for initialization
    void Start()
    {
        // Prepares the run before play: hides the dragon health bar, resets dragon and wave
        // counters, configures the level, calls ResetAllGameData, and finally hides every button
        // until the fight-button path shows them again.
        dragonHealthBar.parent.gameObject.SetActive(false);
        dragonHealthBar.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Placeholder health only; CheckDragonForSpawn sets the real value when a dragon arrives.
        dragonHealth = 3;

        inGameWaveCounter = 1;

        spawnDragon = false;
        dragonSpawnCounter = 0;
        moveDragon = false;
        spawnLeft = false;
        spawnRight = false;

        Global.waveCounterForAchievement = 0;
        Global.dragonKilledCounter = 0;
        Global.skipInterstitial_IfReviveVideoWatched = false;

        isPlayerDie = false;
        Global.videoAdWatched = false;
        isExiteAnimPlayed = false;

        // Global.maxEnemy sets how many kinds of attack ShootPlayer can draw from: 3 gives spears
        // and chariots, 5 adds the two bombs, and 6 adds the fireball. In the tutorials for levels
        // 0 and 1, only button 3 stays enabled and canBeatHighScore is cleared.
        switch (Global.levelID)
        {
            case 0:
                Global.maxEnemy = 3;
                if (Global.isTutorial) { canBeatHighScore = false; tutorialStartTime = Time.time; Global.waveCounter = 0; tutorialIndexCounter = 3;
                    for (int i = 0; i < InGameButtons.Length; i++) { InGameButtons[i].gameObject.SetActive(true); if (i != 3) { InGameButtons[i].enabled = false; } else { InGameButtons[i].enabled = true; } }
                }
                else { for (int i = 0; i < InGameButtons.Length; i++) { InGameButtons[i].gameObject.SetActive(true); InGameButtons[i].enabled = true; } }
                // Sends the enemy animators back to idle using this level's own trigger names,
                // which differ per level.
                RT_Enemy_Animator.SetTrigger("AnyStateToIdle");
                LT_Enemy_Animator.SetTrigger("AnyStateToIdle");
                R_Chariot.SetTrigger("AnyStateToIdle");
                L_Chariot.SetTrigger("AnyStateToIdle");
                break;

            case 1:

                Global.maxEnemy = 5;

                if (Global.isTutorialForBomb) { canBeatHighScore = false; tutorialStartTime = Time.time; tutorialIndexCounter = 5;
                    for (int i = 0; i < InGameButtons.Length; i++) { InGameButtons[i].gameObject.SetActive(true); if (i != 3) { InGameButtons[i].enabled = false; } else { InGameButtons[i].enabled = true; } }
                }
                else { for (int i = 0; i < InGameButtons.Length; i++) { InGameButtons[i].gameObject.SetActive(true); InGameButtons[i].enabled = true; } }

                RT_Enemy_Animator.SetTrigger("AnyStateToIdleBG2");
                LT_Enemy_Animator.SetTrigger("AnyStateToIdleBG2");
                R_Chariot.SetTrigger("AnyStateToIdleBG2");
                L_Chariot.SetTrigger("AnyStateToIdleBG2");
                break;

            case 2:

                Global.maxEnemy = 6;

                // In the dragon tutorial the high score can still be beaten if
                // Global.isDeathInDragonBurp is set. All buttons stay enabled here, and
                // freezeGamePlay guides only the fireball step.
                if (Global.isTutorialForDragon) { tutorialStartTime = Time.time; if (!Global.isDeathInDragonBurp) { canBeatHighScore = false; } tutorialIndexCounter = 6;
                    for (int i = 0; i < InGameButtons.Length; i++) { InGameButtons[i].gameObject.SetActive(true); InGameButtons[i].enabled = true; }
                }
                else { for (int i = 0; i < InGameButtons.Length; i++) { InGameButtons[i].gameObject.SetActive(true); InGameButtons[i].enabled = true; } }

                RT_Enemy_Animator.SetTrigger("AnyStateToIdleBG3");
                LT_Enemy_Animator.SetTrigger("AnyStateToIdleBG3");
                R_Chariot.SetTrigger("AnyStateToIdleBG3");
                L_Chariot.SetTrigger("AnyStateToIdleBG3");
                break;
        }

        GamePlayStartTime = Time.time;

        enableInGameBtns = true;

        ResetAllGameData();

        for (int i = 0; i < aiObjects.Length; i++)
        {
            aiObjects[i].GetComponent<AICollision>().enabled = true;
        }

        // Screen height in inches. Screens 3.1 inches or taller get the resized layout from
        // AlignButton. Screen.dpi is 0 when Unity cannot read it, which makes the quotient
        // infinite and also takes that branch.
        float screenHeightInInches = Screen.height / Screen.dpi;

        if (screenHeightInInches >= 3.1f)
        {
            AlignButton();
        }

        attemptCounter = Global.deathCounterShowAd + 1;

        highScoreForCheckAd = Global.levelHighestScore[Global.levelID];

        Global.videoAdWatchedCounter = 0;
        Global.dontCheckStateOnInterrupt = false;

        // Hides every button after the level setup activated them. Their enabled flags are kept,
        // and OnClickFightButton and StartGamePlay activate the buttons again.
        for (int i = 0; i < InGameButtons.Length; i++)
        {
                InGameButtons[i].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Start of the fight: shows the mission popup, after which OnClickFightButton runs on a timer.
    /// </summary>
    public void ShowFightPopup()
    {
        ShowIngameMissionPopup();
    }

    private void ShowIngameMissionPopup()
    {
        // Shows the popup for the in-game state. If a mission is available, the popup animates and
        // play waits 2.5 s; otherwise it waits 1 s. Invoke counts scaled time, so the wait stalls
        // while timeScale is 0.
        MissionMenuState.instance.ShowInGameMissionPopup(StateID.InGameMenuState, -1);
        if (MissionMenuState.instance.CheckForMissionAvailable(-1))
        {
            MissionpopupAnimator.enabled = true;
			Invoke("OnClickFightButton", 2.5f);
        }
        else
        {
            Invoke("OnClickFightButton",1.0f);
        }

    }
    /// <summary>
    /// Resizes and moves three buttons for larger screens. Buttons 0 and 1 become 210×90 and sit at
    /// x −307 and 307; button 2 becomes 442.5×91. Button 1 takes button 0's y and z, because pos is
    /// read only from button 0.
    /// </summary>
    public void AlignButton()
    {
        Vector3 pos = new Vector3(0, 0, 0);
        Vector2 size = new Vector2(0, 0);
        size.y = 90f;
        size.x = 210f;
        InGameButtons[0].GetComponent<RectTransform>().sizeDelta = size;
        pos = InGameButtons[0].GetComponent<RectTransform>().localPosition;
        pos.x = -307;
        InGameButtons[0].GetComponent<RectTransform>().localPosition= pos;

        pos.x = 307;
        InGameButtons[1].GetComponent<RectTransform>().localPosition = pos;
        InGameButtons[1].GetComponent<RectTransform>().sizeDelta = size;

          size.x = 442.5f;
          size.y = 91.0f;
        InGameButtons[2].GetComponent<RectTransform>().sizeDelta=size;
    }
   

    /// <summary>
    /// Waits one second of scaled time, then shows the last button, clears the countdown and wave
    /// labels, restores the wave head's outline and shadow colour, and sets isGameStart so that
    /// UpdateMe starts choosing attacks.
    /// </summary>
    public IEnumerator StartGamePlay()
    {
        yield return new WaitForSeconds(1.0f);
        InGameButtons[InGameButtons.Length - 1].gameObject.SetActive(true);
		isPlayerReady = true;
        countdown_lable.enabled = false;
		// Stops any running TextBlink loop, which checks isBlink on each pass.
		isBlink = false;
		StopCoroutine ("TextBlink");
		waveTextHead.GetComponent<Outline>().effectColor = new Color32(56, 117, 118, 255);
		waveTextHead.GetComponent<Shadow>().effectColor = new Color32(56, 117, 118, 255);
		countdown_lable.text = string.Empty;
		waveTextHead.text = string.Empty;
		waveTextSubHead.text = string.Empty;
		isGameStart = true;
    }

    /// <summary>
    /// Hides the mission popup and the fight button, moves the popup back to y 150 for its next
    /// showing, activates every button except the last, and starts StartGamePlay.
    /// </summary>
    public void OnClickFightButton()
    {
        MissionpopupAnimator.enabled = false;
        MissionMenuState.instance.currentMissionPopup.transform.localPosition = new Vector2(MissionMenuState.instance.currentMissionPopup.transform.localPosition.x, 150);
        MissionMenuState.instance.gameStartFightButton.SetActive(false);
        MissionMenuState.instance.currentMissionPopup.SetActive(false);
        for (int i = 0; i < InGameButtons.Length-1; i++)
        {
            InGameButtons[i].gameObject.SetActive(true);
        }
        StartCoroutine(StartGamePlay());
    }

    /// <summary>
    /// Invoked a fraction of a second after a tutorial attack launches. It sets stopInTutorial,
    /// which stops UpdateMe and FixedUpdateMe with the projectile mid-flight, and it halts the
    /// player animator. It then greys the wrong buttons to 0.5, enables only the button that
    /// answers the attack, and shows the matching handObject. Outside a tutorial it changes
    /// nothing, and nothing in this class clears stopInTutorial.
    /// </summary>
    void freezeGamePlay()
    {
        switch (Global.levelID)
        {
            case 0:
                if (Global.isTutorial)
                {
                    stopInTutorial = true;
                    playerAnimator.enabled = false;
                    // Button 1 answers the right spear (0), button 0 the left spear (1), and
                    // button 2 the chariots (2).
                    switch (currentAINumber)
                    {
                        case 2:

                            Color normalColorL = InGameButtons[0].image.color;
                            normalColorL.r = 0.5f;
                            normalColorL.g = 0.5f;
                            normalColorL.b = 0.5f;
                            InGameButtons[0].image.color = normalColorL;

                            Color normalColorR = InGameButtons[1].image.color;
                            normalColorR.r = 0.5f;
                            normalColorR.g = 0.5f;
                            normalColorR.b = 0.5f;
                            InGameButtons[1].image.color = normalColorR;

                            InGameButtons[0].enabled = false;
                            InGameButtons[1].enabled = false;
                            InGameButtons[2].enabled = true;

                            handObject[0].SetActive(false);
                            handObject[1].SetActive(false);
                            handObject[2].SetActive(true);
                            break;

                        case 1:

                            Color normalColor_1 = InGameButtons[2].image.color;
                            normalColor_1.r = 0.5f;
                            normalColor_1.g = 0.5f;
                            normalColor_1.b = 0.5f;
                            InGameButtons[2].image.color = normalColor_1;
                            jumpArrow.color = normalColor_1;
                            Color normalColor_2 = InGameButtons[1].image.color;
                            normalColor_2.r = 0.5f;
                            normalColor_2.g = 0.5f;
                            normalColor_2.b = 0.5f;
                            InGameButtons[1].image.color = normalColor_2;

                            InGameButtons[0].enabled = true;
                            InGameButtons[1].enabled = false;
                            InGameButtons[2].enabled = false;

                            handObject[0].SetActive(true);
                            handObject[1].SetActive(false);
                            handObject[2].SetActive(false);
                            break;

                        case 0:
                            Color normalColor_3 = InGameButtons[2].image.color;
                            normalColor_3.r = 0.5f;
                            normalColor_3.g = 0.5f;
                            normalColor_3.b = 0.5f;
                            InGameButtons[2].image.color = normalColor_3;
                            jumpArrow.color = normalColor_3;

                            Color normalColor_4 = InGameButtons[0].image.color;
                            normalColor_4.r = 0.5f;
                            normalColor_4.g = 0.5f;
                            normalColor_4.b = 0.5f;
                            InGameButtons[0].image.color = normalColor_4;

                            InGameButtons[0].enabled = false;
                            InGameButtons[1].enabled = true;
                            InGameButtons[2].enabled = false;

                            handObject[0].SetActive(false);
                            handObject[1].SetActive(true);
                            handObject[2].SetActive(false);
                            break;
                    }
                }
                break;

            case 1:
                if (Global.isTutorialForBomb)
                {
                    stopInTutorial = true;
                    playerAnimator.enabled = false;
                    // The bomb tutorial also stops time, because bombs move by animator rather
                    // than in FixedUpdateMe. It records this so that the resume countdown keeps
                    // time stopped.
                    Time.timeScale = 0.0f;
                    stopTimeScaleToBeOne = true;
                    switch (currentAINumber)
                    {
                        case 3:
                        case 4:
                            Color normalColorL = InGameButtons[0].image.color;
                            normalColorL.r = 0.5f;
                            normalColorL.g = 0.5f;
                            normalColorL.b = 0.5f;
                            InGameButtons[0].image.color = normalColorL;

                            Color normalColorR = InGameButtons[1].image.color;
                            normalColorR.r = 0.5f;
                            normalColorR.g = 0.5f;
                            normalColorR.b = 0.5f;
                            InGameButtons[1].image.color = normalColorR;

                            InGameButtons[0].enabled = false;
                            InGameButtons[1].enabled = false;
                            InGameButtons[2].enabled = true;

                            handObject[0].SetActive(false);
                            handObject[1].SetActive(false);
                            handObject[2].SetActive(true);
                            handObject[2].GetComponent<Animator>().enabled = true;
                            break;
                    }
                }
                break;

            case 2:
                if (Global.isTutorialForDragon)
                {
                    // In the dragon tutorial, only a fireball from a present dragon pauses play.
                    // InputHandler's button is switched back on here after CheckDragonForSpawn
                    // switched it off.
                    if (spawnDragon)
                    {
                        switch (currentAINumber)
                        {
                            case 5:
                                stopInTutorial = true;
                                playerAnimator.enabled = false;
                                Color normalColorL = InGameButtons[0].image.color;
                                normalColorL.r = 0.5f;
                                normalColorL.g = 0.5f;
                                normalColorL.b = 0.5f;
                                InGameButtons[0].image.color = normalColorL;

                                Color normalColorR = InGameButtons[1].image.color;
                                normalColorR.r = 0.5f;
                                normalColorR.g = 0.5f;
                                normalColorR.b = 0.5f;
                                InGameButtons[1].image.color = normalColorR;

                                InGameButtons[0].enabled = false;
                                InGameButtons[1].enabled = false;
                                InGameButtons[2].enabled = true;

                                InputHandler.instance.enableButton = true;

                                handObject[0].SetActive(false);
                                handObject[1].SetActive(false);
                                handObject[2].SetActive(true);
                                handObject[2].GetComponent<Animator>().enabled = true;
                                break;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Starts both high-score particle systems, grows the label through ScoreTextAnim, and plays
    /// the sound. Check_For_Next_Wave calls it at most once per run.
    /// </summary>
    public void PlayHighScoreParticle()
    {
        highScoreParticle[0].gameObject.SetActive(true);
        highScoreParticle[1].gameObject.SetActive(true);

        highScoreParticle[0].Play();
        highScoreParticle[1].Play();

        StartCoroutine(ScoreTextAnim());
        SoundManager.instance.PlaySoundState(SoundState.HIGH_SCORE);
    }

    public bool stopInTutorial;
    public bool dragonDamaging;

    /// <summary>
    /// Sets the label text, then grows the label's scale by 0.05 every 0.015 s of scaled time until
    /// its x scale reaches 1. Starting from a scaleFactor of 0, that takes 20 steps, about 0.3 s.
    /// UpdateMe shrinks the label back to 0 when the next wave starts.
    /// </summary>
    IEnumerator ScoreTextAnim()
    {
        if (Global.isTutorial)
            HighScoreText.GetComponent<Text>().text = "NEW HIGH SCORE!";
        else
        {
            // Range with int bounds excludes the upper bound, so random is 0 or 1 with even odds.
            int random = UnityEngine.Random.Range(0, 2);

            if (random == 0)
                HighScoreText.GetComponent<Text>().text = "HIGH SCORE BEATEN!";
            else
                HighScoreText.GetComponent<Text>().text = "NEW HIGH SCORE!";
        }
        while (HighScoreText.localScale.x < 1.0f)
        {
            yield return new WaitForSeconds(0.015f);
            scaleFactor = scaleFactor + 0.05f;
            HighScoreText.localScale = new Vector3(scaleFactor, scaleFactor, 1);
        }
    }

    float scaleFactor;

    /// <summary>
    /// Driver meant to be called repeatedly. It runs input, the pause countdown and dragon
    /// movement; then, unless play is paused or frozen by a tutorial, it plays the current attack's
    /// throw animation and launches the projectile once the matching launch flag is set. When a
    /// wave break has lasted Wave_Delay_Time seconds, it raises the difficulty and starts the next
    /// wave.
    /// </summary>
    public void UpdateMe()
    {
        InputHandler.instance.UpdateMe();
        getReady();
        MoveDragon();

        // getReady and MoveDragon run before this check, so the countdown can end a pause and the
        // dragon keeps moving even while play is paused.
        if (!isGamePaused && !stopInTutorial)
        {
            if (!wait_For_Wave && isGameStart)
            {
                ShootPlayer();
                if (isPlayChariotAnimation)
                {
                    switch (currentAINumber)
                    {
                        case 1:
                            if (play_Anim_LT)
                            {
                                // Each case fires its animator trigger once, at the enemy
                                // animation speed for the current difficulty, and then waits for
                                // the launch flag.
                                Random_Delay = Random.Range(0, 10);
                                LT_Enemy_Animator.speed = enemy_AnimSpeed_Array[difficulty_ID];
                                LT_Enemy_Animator.SetTrigger("LeftSoldier");
                                play_Anim_LT= false;
                            }

                            // At launch: stop repeating this block, let FixedUpdateMe move the
                            // projectile, enable its collision, show it, and queue freezeGamePlay,
                            // which acts only in tutorials.
                            if (Throw_Spear)
                            {
                                SoundManager.instance.PlaySoundState(SoundState.THROW_SINGLE_SPEAR);
                                isPlayChariotAnimation = false;
                                isAIWorking = true;
                                aiObjects[currentAINumber].GetComponent<AICollision>().enabled = true;
                                renderer_LT.enabled = true;
                                Invoke("freezeGamePlay", 0.2f);
                            }
                            break;
                        case 0:
                            if (play_Anim_RT)
                            {
                                Random_Delay = Random.Range(0, 10);
                                RT_Enemy_Animator.speed = enemy_AnimSpeed_Array[difficulty_ID];
                                RT_Enemy_Animator.SetTrigger("RightEnemy");
                                play_Anim_RT = false;
                            }
                            if (Throw_Spear)
                            {
                                SoundManager.instance.PlaySoundState(SoundState.THROW_SINGLE_SPEAR);
                                isPlayChariotAnimation = false;
                                isAIWorking = true;
                                aiObjects[currentAINumber].GetComponent<AICollision>().enabled = true;
                                renderer_RT.enabled = true;
                                Invoke("freezeGamePlay", 0.2f);
                            }
                            break;
                        case 2:
                            if (play_Anim_LB)
                            {
                                Random_Delay = Random.Range(0, 10);
                                L_Chariot.speed = enemy_AnimSpeed_Array[difficulty_ID];
                                L_Chariot.SetTrigger("ChariotLeft");
                                play_Anim_LB = false;
                            }
                            if (play_Anim_RB)
                            {
                                R_Chariot.speed = enemy_AnimSpeed_Array[difficulty_ID];
                                R_Chariot.SetTrigger("ChariotRightEnemy");
                                play_Anim_RB = false;
                            }
                            if (Throw_Spear)
                            {
                                SoundManager.instance.PlaySoundState(SoundState.THROW_TWO_SPEAR);
                                isPlayChariotAnimation = false;
                                isAIWorking = true;
                                // The chariot attack is two projectiles, slots 2 and 3, launched
                                // together.
                                aiObjects[2].GetComponent<AICollision>().enabled = true;
                                aiObjects[3].GetComponent<AICollision>().enabled = true;
                                renderer_LB.enabled = true;
                                renderer_RB.enabled = true;
                                Invoke("freezeGamePlay", 0.2f);
                            }
                            break;
                        case 3:
                            if (play_Anim_RT)
                            {
                                RT_Enemy_Animator.speed = enemy_AnimSpeed_Array[difficulty_ID];
                                RT_Enemy_Animator.SetTrigger("ThrowBomb");
                                play_Anim_RT = false;
                            }

                            // Bombs use slots 4 and 5 and are moved by their animators through
                            // ThrowBomb, not by Translate.
                            if (throw_Bomb)
                            {
                                if (!Global.isTutorialForBomb)
                                {
                                    SoundManager.instance.PlaySoundState(SoundState.BOMB_FALL);
                                }
                                isPlayChariotAnimation = false;
                                isAIWorking = true;
                                aiObjects[4].GetComponent<AICollision>().enabled = true;
                                renderer_BombR.enabled = true;
                                ThrowBomb();
                                Invoke("freezeGamePlay", 0.2f);
                            }
                            break;
                        case 4:
                            if (play_Anim_LT)
                            {
                                LT_Enemy_Animator.speed = enemy_AnimSpeed_Array[difficulty_ID];
                                LT_Enemy_Animator.SetTrigger("ThrowBomb");
                                play_Anim_LT = false;
                            }
                            if (throw_Bomb)
                            {
                                if (!Global.isTutorialForBomb)
                                {
                                    SoundManager.instance.PlaySoundState(SoundState.BOMB_FALL);
                                }
                                isPlayChariotAnimation = false;
                                isAIWorking = true;
                                aiObjects[5].GetComponent<AICollision>().enabled = true;
                                renderer_BombL.enabled = true;
                                ThrowBomb();
                                Invoke("freezeGamePlay", 0.2f);
                            }
                            break;
                        case 5:
                            // A fireball needs a dragon that is present and not moving. The dash
                            // puff is chosen by the sign of the dragon's x scale, so it plays on
                            // the side the dragon faces.
                            if (Throw_FireBall && !moveDragon && spawnDragon)
                            {
                                if (dragon.transform.localScale.x > 0)
                                {
                                    dashPuffLeftSpawn.gameObject.SetActive(true);
                                    dashPuffRightSpawn.gameObject.SetActive(false);
                                    dashPuffLeftSpawn.Play();
                                }
                                else
                                {
                                    dashPuffLeftSpawn.gameObject.SetActive(false);
                                    dashPuffRightSpawn.gameObject.SetActive(true);
                                    dashPuffRightSpawn.Play();
                                }

                                SoundManager.instance.PlaySoundState(SoundState.DRAGON_SPIT);
                                isPlayChariotAnimation = false;
                                isAIWorking = true;
                                aiObjects[6].GetComponent<AICollision>().enabled = true;

                                fireBallParticle.gameObject.SetActive(true);
                                fireBallParticle.Play(true);
                                tutorialStartTime = Time.time;
                                Invoke("freezeGamePlay", 0.15f);
                            }
                            break;
                    }
                }
            }
            // The wave break is over. Difficulty rises by one, up to a maximum of 19; for example,
            // after the first wave difficulty_ID goes from 0 to 1 and spear_speed becomes
            // spear_speed_Array[1]. Enemy animation speed is not reloaded here, because the enemy
            // animators read enemy_AnimSpeed_Array directly whenever they are triggered.
            if (wait_For_Wave && (Time.time - time_gap_counter > Wave_Delay_Time))
            {
                if (difficulty_ID < 19)
                {
                    difficulty_ID++;
                }

                Wave_Delay_Time = 3f;

                spear_speed = spear_speed_Array[difficulty_ID];
                bombSpeed = bombSpeedArray[difficulty_ID];
                dragonFireBallSpeed = fireBallSpeedArray[difficulty_ID];
                character_anim_speed = character_AnimSpeed_Array[difficulty_ID];
				isBlink = false;
				StopCoroutine ("TextBlink");
				waveTextHead.GetComponent<Outline>().effectColor = new Color32(56, 117, 118, 255);
				waveTextHead.GetComponent<Shadow>().effectColor = new Color32(56, 117, 118, 255);
				waveTextHead.text = string.Empty;
				waveTextSubHead.text = string.Empty;
                Enemies_Killed_in_curr_wave = 0;
                wait_For_Wave = false;
                // Chooses the first attack of the new wave straight away.
                ShootPlayer();

                // Hides the high-score label once it has reached full size.
                if (HighScoreText.localScale.x >= 1.0f)
                {
                    HighScoreText.localScale = new Vector3(0, 0, 1);
                    HighScoreText.gameObject.SetActive(false);
                    StopCoroutine(ScoreTextAnim());
                }
            }
        }
    }

    /// <summary>
    /// While moveDragon is set, moves the dragon part of the way toward target on each call, with t
    /// = Time.deltaTime × dragonMoveSpeed (about 0.016 at 60 fps and speed 1). Its height is pinned
    /// at 4.5, and it snaps onto target once its x is within 0.1. MoveDragon never clears
    /// moveDragon; Stay and StayOnTarget do that.
    /// </summary>
    void MoveDragon()
    {
        if (moveDragon)
        {
            dragon.transform.localPosition = Vector3.Slerp(dragon.transform.localPosition, target.localPosition, Time.deltaTime * dragonMoveSpeed);
            dragon.transform.localPosition = new Vector3(dragon.transform.localPosition.x, 4.5f, dragon.transform.localPosition.z);
            if (dragon.transform.localPosition.x >= target.localPosition.x - 0.1f && dragon.transform.localPosition.x <= target.localPosition.x + 0.1f)
                dragon.transform.localPosition = target.localPosition;
        }
    }

    /// <summary>
    /// Ends a dragon move. If the dragon was leaving, it is deactivated, its puffs are hidden, its
    /// animator is sent back to Entry and disabled, and dragonDamaging is cleared. In every case
    /// the move and spawn-side flags are cleared, which lets ShootPlayer choose attacks again.
    /// </summary>
    public void Stay()
    {
        if (isDragonGoing)
        {
            isDragonGoing = false;
            dragon.SetActive(false);
            dashPuffLeftSpawn.gameObject.SetActive(false);
            dashPuffRightSpawn.gameObject.SetActive(false);
            dragonAnimator.SetTrigger("Entry");
            dragonAnimator.enabled = false;
            dragonDamaging = false;
        }
        isDragonOnPos = true;
        moveDragon = false;
        spawnLeft = false;
        spawnRight = false;
    }

    /// <summary>
    /// Same as Stay, but without the Entry trigger on exit; the dragon is snapped onto target and
    /// the hover animation is triggered once.
    /// </summary>
    public void StayOnTarget()
    {
        if (isDragonGoing)
        {
            isDragonGoing = false;
            dragon.SetActive(false);
            dashPuffLeftSpawn.gameObject.SetActive(false);
            dashPuffRightSpawn.gameObject.SetActive(false);
            dragonAnimator.enabled = false;
            dragonDamaging = false;
        }
        isDragonOnPos = true;
        moveDragon = false;
        dragon.transform.localPosition = target.localPosition;
        spawnLeft = false;
        spawnRight = false;
        // The hover trigger fires once each time playHovringAnim is set.
        if (playHovringAnim)
        {
            dragonAnimator.SetTrigger("Hovering");
            playHovringAnim = false;
        }
    }

    /// <summary>
    /// Moves the projectile in flight by direction × speed × Time.deltaTime; at a spear_speed of 8
    /// and a step of 0.02 s, a spear moves 0.16 units. Translate works in the object's own axes,
    /// which is why a spear turned to 199 degrees by a shield block flies back. Bombs (3 and 4) are
    /// not moved here.
    /// </summary>
    public void FixedUpdateMe()
    {
        if (!isGamePaused && !stopInTutorial)
        {
            if (!wait_For_Wave && isGameStart && isAIWorking)
            {
                switch (currentAINumber)
                {
                    case 0:
                        aiObjects[0].transform.Translate(aiDirection * Time.deltaTime * spear_speed);
                        break;
                    case 1:
                        aiObjects[1].transform.Translate(aiDirection * Time.deltaTime * spear_speed);
                        break;
                    case 2:
                        aiObjects[2].transform.Translate(aiDirection * Time.deltaTime * spear_speed);
                        aiObjects[3].transform.Translate(aiDirection * Time.deltaTime * spear_speed);
                        break;
                    case 5:
                        aiObjects[6].transform.Translate(aiDirection * Time.deltaTime * dragonFireBallSpeed);
                        break;
                }
            }
        }
    }

    public bool isBlink;
    /// <summary>
    /// Resume countdown after a pause. When Global.isGamePaused has been cleared but the local
    /// isGamePaused is still set, it disables the buttons, hides the score and wave labels, and
    /// decrements resetCounter once per second of real time: 3, 2, 1, then GO at 0. At -1 it
    /// restores the buttons, time scale and labels, and clears isGamePaused.
    /// </summary>
    public void getReady()
    {
        if (!Global.isGamePaused && isGamePaused)
        {
            for (int i = 0; i < InGameButtons.Length; i++)
            {
                InGameButtons[i].enabled = false;
            }
            InGameState.instance.currentScore.enabled = false;
            countdown_lable.enabled = true;
            
            if (waveTextHead.enabled) { waveEnabled = true; waveTextHead.enabled = false; }
            if (waveTextSubHead.enabled) { subWaveEnabled = true; waveTextSubHead.enabled = false; }

            // The first decrement happens as soon as one second has passed since resetTime, which
            // is set only when a countdown ends.
            if ((resetTime + 1) < Time.realtimeSinceStartup)
            {
                resetTime = Time.realtimeSinceStartup;
                resetCounter--;
            }
            // Concatenating with string.Empty turns the number into text.
            if (resetCounter != 0)
                countdown_lable.text = string.Empty + resetCounter;
            else if (resetCounter == 0)
                countdown_lable.text = "GO";

            if (resetCounter == -1)
            {
                switch (Global.levelID)
                {
                    case 0:
                        if (Global.isTutorial)
                        {
                            SetInGameButtonForSpearfear();
                        }
                        else
                        {
                            for (int i = 0; i < InGameButtons.Length; i++)
                            {
                                InGameButtons[i].enabled = true;
                            }
                        }
                        break;

                    case 1:
                        if (Global.isTutorialForBomb)
                        {
                            SetInGameButtonForCannonKaboom();
                        }
                        else
                        {
                            for (int i = 0; i < InGameButtons.Length; i++)
                            {
                                InGameButtons[i].enabled = true;
                            }
                        }
                        break;

                    case 2:
                        if (Global.isTutorialForDragon)
                        {
                            SetInGameButtonForDragonBurp();
                        }
                        else
                        {
                            for (int i = 0; i < InGameButtons.Length; i++)
                            {
                                InGameButtons[i].enabled = true;
                            }
                        }
                        break;
                }

                // Button 3 is enabled on every resume, whatever the tutorial step.
                InGameButtons[3].enabled = true;
                // The bomb tutorial keeps time stopped; in every other case normal speed returns.
                if (stopTimeScaleToBeOne) { Time.timeScale = 0.0f; } else { Time.timeScale = 1.0f; }
                countdown_lable.text = string.Empty;
                enableInGameBtns = true;
                // Resets the countdown for the next pause.
                resetCounter = 3;
                resetTime = Time.realtimeSinceStartup;
                InGameState.instance.currentScore.enabled = true;
                countdown_lable.enabled = false;
                if (waveEnabled) { waveEnabled=false; waveTextHead.enabled = true; }
                if (subWaveEnabled) { subWaveEnabled = false; waveTextSubHead.enabled = true; }
                SoundManager.instance.InGameSoundInterrupt(false);
                isGamePaused = false;
            }
        }
    }

    /// <summary>
    /// On resume during the level 0 tutorial, enables only the button that answers the current
    /// attack, matching what freezeGamePlay did. For any other attack, it enables every button.
    /// </summary>
    void SetInGameButtonForSpearfear()
    {
        switch (currentAINumber)
        {
            case 1:
                InGameButtons[0].enabled = true;
                InGameButtons[1].enabled = false;
                InGameButtons[2].enabled = false;
                break;

            case 0:
                InGameButtons[0].enabled = false;
                InGameButtons[1].enabled = true;
                InGameButtons[2].enabled = false;
                break;

            case 2:
                InGameButtons[0].enabled = false;
                InGameButtons[1].enabled = false;
                InGameButtons[2].enabled = true;
                break;

            default:
                for (int i = 0; i < InGameButtons.Length; i++)
                {
                    InGameButtons[i].enabled = true;
                }
                break;
        }
    }

    /// <summary>
    /// Same as the level 0 version for the level 1 tutorial: button 2 for either bomb, all buttons
    /// otherwise.
    /// </summary>
    void SetInGameButtonForCannonKaboom()
    {
        switch (currentAINumber)
        {
            case 3:
            case 4:
                InGameButtons[0].enabled = false;
                InGameButtons[1].enabled = false;
                InGameButtons[2].enabled = true;
                break;

            default:
                for (int i = 0; i < InGameButtons.Length; i++)
                {
                    InGameButtons[i].enabled = true;
                }
                break;
        }
    }

    /// <summary>
    /// Same for the level 2 tutorial: button 2 for the fireball, all buttons otherwise.
    /// </summary>
    void SetInGameButtonForDragonBurp()
    {
        switch (currentAINumber)
        {
            case 5:
                InGameButtons[0].enabled = false;
                InGameButtons[1].enabled = false;
                InGameButtons[2].enabled = true;
                break;

            default:
                for (int i = 0; i < InGameButtons.Length; i++)
                {
                    InGameButtons[i].enabled = true;
                }
                break;
        }
    }

    /// <summary>
    /// Yields each frame until waitTime seconds of real time have passed, so unlike WaitForSeconds
    /// it still finishes while timeScale is 0.
    /// </summary>
    IEnumerator WaitForRealSeconds(float waitTime)
    {
        float endTime = Time.realtimeSinceStartup + waitTime;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Chooses and prepares the next attack. It returns at once while an attack is unresolved,
    /// while a dragon is still flying in, or while a dragon hit is in progress. In a tutorial the
    /// attack comes from the scripted sequence until the level's last step, which clears the
    /// tutorial flag. Otherwise it is drawn at random from Global.maxEnemy kinds, with the fireball
    /// possible only while a dragon is present. It then sets direction and bomb state, sizes the
    /// player collider, and hands the projectile to PlayAnimation.
    /// </summary>
    void ShootPlayer()
    {
        if (isShoot)
            return;

        // A dragon flying in with spawnLeft or spawnRight set holds back attacks; Stay clears
        // those flags when the dragon arrives.
        if (moveDragon)
        {
            if (spawnLeft || spawnRight)
            {
                return;
            }
        }

        if (dragonDamaging) { return; }

        prevAINumber = currentAINumber;
        // Fireball chance while a dragon is present: random runs from 0 to 100 inclusive, so the
        // values 71–100 (30 of 101) choose the fireball, about 30%.
        int fireballThreshold = 70;
        isShoot = true;

        if (Global.isTutorial || Global.isTutorialForBomb || Global.isTutorialForDragon)
        {
            int tutorialIndexEndingCounter = 0;

            switch (Global.levelID)
            {
                case 0:
                    tutorialIndexEndingCounter = 0;
                    break;

                case 1:
                    tutorialIndexEndingCounter = 3;
                    break;

                case 2:
                    tutorialIndexEndingCounter = 5;
                    break;
            }

            // Still inside the scripted steps: decrement first, then read, as traced at
            // tutorialIndexCounter.
            if (tutorialIndexCounter != tutorialIndexEndingCounter)
            {
                // On level 2 the scripted fireball step runs only while a dragon is present.
                // Before that, the branches below draw from 0–4, which leaves out the fireball.
                if (spawnDragon && Global.levelID == 2)
                {
                    if (Global.isTutorialForDragon)
                    {
                        tutorialIndexCounter--;
                        currentAINumber = currentAINumberTutorialSequence[tutorialIndexCounter];

                    }
                    else
                    {
                        currentAINumber = UnityEngine.Random.Range(0, Global.maxEnemy);
                    }
                }
                else if (Global.isTutorial || Global.isTutorialForBomb)
                {
                    if (Global.maxEnemy != 6)
                    {
                        tutorialIndexCounter--;
                        currentAINumber = currentAINumberTutorialSequence[tutorialIndexCounter];
                    }
                    else
                    {
                        currentAINumber = UnityEngine.Random.Range(0, Global.maxEnemy - 1);
                    }
                }
                else if (Global.levelID == 2)
                {
                    currentAINumber = UnityEngine.Random.Range(0, Global.maxEnemy - 1);
                }
                else
                {
                    currentAINumber = UnityEngine.Random.Range(0, Global.maxEnemy);
                }

                // Two bombs from the same side in a row are not allowed, so the second is moved to
                // the other side. Other attack kinds may repeat.
                if (currentAINumber == 3 && prevAINumber == 3)
                {
                    currentAINumber = 4;
                }
                else if (currentAINumber == 4 && prevAINumber == 4)
                {
                    currentAINumber = 3;
                }

                if (currentAINumber == 5)
                {
                    // The fireball flies along its own down axis, and the Spit trigger starts the
                    // dragon's throw.
                    aiDirection = -aiObjects[6].transform.up;
                    play_Anim_FireBall = true;
                    dragonAnimator.SetTrigger("Spit");
                }
                else if (currentAINumber == 3)
                {
                    play_Anim_RT = true;
                    // The tower's collider stays off until a shield block sends the bomb back, so
                    // the outgoing bomb cannot hit its own tower.
                    towerRightCollider.enabled = false;
                    renderer_BombR.enabled = false;
                }
                else if (currentAINumber == 4)
                {
                    play_Anim_LT = true;
                    towerLeftCollider.enabled = false;
                    renderer_BombL.enabled = false;
                }
                else
                    aiDirection = Vector2.left;
            }
            else
            {
                // Last tutorial step reached: clear this level's tutorial flag so later calls take
                // the random path, and re-enable the three play buttons.
                switch (Global.levelID)
                {
                    case 0:
                        Global.isTutorial = false;
                        break;

                    case 1:
                        Global.isTutorialForBomb = false;
                        break;

                    case 2:
                        Global.isTutorialForDragon = false;
                        break;
                }

                InGameButtons[0].enabled = true;
                InGameButtons[1].enabled = true;
                InGameButtons[2].enabled = true;

                if (Global.maxEnemy == 6)
                {
                    int random = UnityEngine.Random.Range(0, 100 + 1);

                    if (random > fireballThreshold && spawnDragon)
                    {
                        currentAINumber = 5;
                    }
                    else
                    {
                        currentAINumber = UnityEngine.Random.Range(0, Global.maxEnemy - 1);
                    }
                }
                else
                {
                    currentAINumber = UnityEngine.Random.Range(0, Global.maxEnemy);
                }

                if (currentAINumber == 3 && prevAINumber == 3)
                {
                    currentAINumber = 4;
                }
                else if (currentAINumber == 4 && prevAINumber == 4)
                {
                    currentAINumber = 3;
                }

                if (currentAINumber == 5)
                {
                    aiDirection = -aiObjects[6].transform.up;
                    play_Anim_FireBall = true;
                    dragonAnimator.SetTrigger("Spit");
                }
                else if (currentAINumber == 3)
                {
                    play_Anim_RT = true;
                    towerRightCollider.enabled = false;
                    renderer_BombR.enabled = false;
                }
                else if (currentAINumber == 4)
                {
                    play_Anim_LT = true;
                    towerLeftCollider.enabled = false;
                    renderer_BombL.enabled = false;
                }
                else
                    aiDirection = Vector2.left;
            }
        }
        else
        {
            if (Global.maxEnemy == 6)
            {
                int random = UnityEngine.Random.Range(0, 100 + 1);

                if (random > fireballThreshold && spawnDragon)
                {
                    currentAINumber = 5;
                }
                else
                {
                    currentAINumber = UnityEngine.Random.Range(0, Global.maxEnemy - 1);
                }
            }
            else
            {
                currentAINumber = UnityEngine.Random.Range(0, Global.maxEnemy);
            }

            if (currentAINumber == 3 && prevAINumber == 3)
            {
                currentAINumber = 4;
            }
            else if (currentAINumber == 4 && prevAINumber == 4)
            {
                currentAINumber = 3;
            }

            if (currentAINumber == 5)
            {
                aiDirection = -aiObjects[6].transform.up;
                play_Anim_FireBall = true;
                dragonAnimator.SetTrigger("Spit");
            }
            else if (currentAINumber == 3)
            {
                play_Anim_RT = true;
                towerRightCollider.enabled = false;
                renderer_BombR.enabled = false;
            }
            else if (currentAINumber == 4)
            {
                play_Anim_LT = true;
                towerLeftCollider.enabled = false;
                renderer_BombL.enabled = false;
            }
            else
                aiDirection = Vector2.left;
        }

        // While the revive shield is up, a chariot attack becomes a left spear.
        if (reviveShield.activeSelf && currentAINumber == 2)
        {
            currentAINumber--;
        }

        // The player collider is tall (7.41) for tower spears and short (2.7) for chariots, bombs
        // and the fireball.
        if (currentAINumber >= 2)
        {
            playerCollider.size = new Vector2(3.72f, 2.7f);
        }
        else
        {
            playerCollider.size = new Vector2(3.72f, 7.41f);
        }

        // PlayAnimation reacts to the three spear tags and sets isPlayChariotAnimation for any
        // slot, which starts the launch step in UpdateMe.
        PlayAnimation(aiObjects[currentAINumber]);
    }

    /// <summary>
    /// Ends an attack, and does nothing while isGameStart is false. For a string that matches a
    /// case label, it reverts the thrower's animation, returns the projectile to its home position
    /// and rotation, hides it, re-enables its collision and stops its trail. Then, for any string,
    /// it clears the in-flight and launch flags and isShoot, so ShootPlayer can choose again.
    /// Callers pass either a tag or a name, so both must equal the case labels.
    /// </summary>
    public void ResetArrows(string arrowName)
    {
        if (!AIHandler.isGameStart)
            return;
        switch (arrowName)
        {
            case "TowerRightArrow":
                RT_Enemy_Animator.speed = enemy_AnimSpeed_Array[difficulty_ID];
                RT_Enemy_Animator.SetTrigger("RightEnemyRev");

                aiObjects[0].localPosition = aiObjectResetPos[0];
                renderer_RT.enabled = false;
                play_Anim_RT= false;
                aiObjects[0].localRotation = Quaternion.Euler(new Vector3(0, 0, arrowRotation));
                aiObjects[0].GetComponent<AICollision>().enabled = true;

                whoosh_TR.Stop();
                whoosh_TR.gameObject.SetActive(false);
                break;
            case "TowerLeftArrow":
                LT_Enemy_Animator.speed = enemy_AnimSpeed_Array[difficulty_ID];
                LT_Enemy_Animator.SetTrigger("LSoldierRevert");

                aiObjects[1].localPosition = aiObjectResetPos[1];
                renderer_LT.enabled = false;
                play_Anim_LT = false;
                aiObjects[1].localRotation = Quaternion.Euler(new Vector3(0, 0, arrowRotation));
                aiObjects[1].GetComponent<AICollision>().enabled = true;

                whoosh_TL.Stop();
                whoosh_TL.gameObject.SetActive(false);
                break;
            case "ChariotArrow":
                L_Chariot.speed = enemy_AnimSpeed_Array[difficulty_ID];
                R_Chariot.speed = enemy_AnimSpeed_Array[difficulty_ID];

                L_Chariot.SetTrigger("ChariotLeftRev");
                R_Chariot.SetTrigger("ChariotRightEnemyRev");
                aiObjects[2].localPosition = aiObjectResetPos[2];
                aiObjects[3].localPosition = aiObjectResetPos[3];

                aiObjects[2].GetComponent<AICollision>().enabled = true;
                aiObjects[3].GetComponent<AICollision>().enabled = true;

                renderer_LB.enabled = false;
                renderer_RB.enabled = false;
                play_Anim_RB = false;
                play_Anim_LB = false;
                // Chariot projectiles rest at 0 degrees; tower spears rest at arrowRotation.
                aiObjects[2].localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                aiObjects[3].localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

                whoosh_DL.Stop();
                whoosh_DR.Stop();
                whoosh_DL.gameObject.SetActive(false);
                whoosh_DR.gameObject.SetActive(false);
                break;
            case "TowerRightBomb":
                RT_Enemy_Animator.speed = enemy_AnimSpeed_Array[difficulty_ID];
                RT_Enemy_Animator.SetTrigger("RightEnemyRev");

                aiObjects[4].localPosition = aiObjectResetPos[4];
                renderer_BombR.enabled = false;
                play_Anim_RT = false;

                aiObjects[4].GetComponent<AICollision>().enabled = true;
                bombParticleR.Stop();
                break;
            case "TowerLeftBomb":
                LT_Enemy_Animator.speed = enemy_AnimSpeed_Array[difficulty_ID];
                LT_Enemy_Animator.SetTrigger("LSoldierRevert");

                aiObjects[5].localPosition = aiObjectResetPos[5];
                renderer_BombL.enabled = false;
                play_Anim_LT = false;

                aiObjects[5].GetComponent<AICollision>().enabled = true;
                bombParticleL.Stop();
                break;
            case "FireBall":
                aiObjects[6].localPosition = aiObjectResetPos[6];
                renderer_FireBall.enabled = false;
                fireBallParticle.Stop(true);
                fireBallParticle.gameObject.SetActive(false);
                play_Anim_FireBall = false;
                break;
        }
        isAIWorking = false;
        isShoot = false;
        Throw_Spear = false;
        Throw_FireBall = false;
        throw_Bomb = false;
    }

    /// <summary>
    /// Prepares the thrower animation for a spear attack according to the projectile's tag, and
    /// hides the projectile until launch. ENEMY_ID records whether it is a soldier or chariot
    /// attack. isPlayChariotAnimation is set for every projectile.
    /// </summary>
    void PlayAnimation(Transform ai)
    {
        switch (ai.tag)
        {
            case "TowerRightArrow":                
                Throw_Spear = false;
                play_Anim_RT = true;
                ENEMY_ID = SOLDIER;
                renderer_RT.enabled = false;
                break;
            case "TowerLeftArrow":
                play_Anim_LT = true;
                Throw_Spear = false;
                ENEMY_ID = SOLDIER;
                renderer_LT.enabled = false;
                break;
            case "ChariotArrow":
                Throw_Spear = false;
                play_Anim_RB = true;
                play_Anim_LB = true;
                ENEMY_ID = CHARIOT;
                renderer_RB.enabled = false;
                renderer_LB.enabled = false;
                break;
        }

        isPlayChariotAnimation = true;
    }

    /// <summary>
    /// Collision report for one chariot projectile. Reaching the other chariot scores
    /// crossbowmanScore (2) and counts as a jump over; any other tag is ignored.
    /// </summary>
    public void ChariotRightArrowAction(Transform obj)
    {
        if (obj.tag == "Chariot Left")
        {
            isAIWorking = false;
				SoundManager.instance.PlaySoundState(SoundState.ENEMY_DEATH);
            ResetArrows(this.aiObjects[currentAINumber].tag);

            whoosh_DL.gameObject.SetActive(true);
            whoosh_DR.gameObject.SetActive(true);

            whoosh_DL.Play();
            whoosh_DR.Play();

            // Updates the run score, the displayed score and the lifetime total.
            // Enemies_Killed_in_curr_wave must be raised before Check_For_Next_Wave reads it.
            Total_Enemies_Killed = Total_Enemies_Killed + crossbowmanScore;
            Global.currentScore = Total_Enemies_Killed;
            Global.totalScoreCounter = Global.totalScoreCounter + crossbowmanScore;

            Enemies_Killed_in_curr_wave++;
            Check_For_Next_Wave();
            Achievements_SCORE();
            Global.jumpOverCounter++;
            Achievements_JUMPOVER();
            MissionHandler.instance.CheckMission(currentAINumber);
        }
    }

    /// <summary>
    /// Collision report for the other chariot projectile. Hitting the player ends the run with
    /// death type 2; reaching the other chariot scores the same way as ChariotRightArrowAction.
    /// </summary>
    public void ChariotLeftArrowAction(Transform obj)
    {
        if (obj.tag == "Fighter")
        {
            ResetArrows(this.aiObjects[currentAINumber].tag);
            GameOver(2);
        }
        else if (obj.tag == "Chariot Right")
        {
				SoundManager.instance.PlaySoundState(SoundState.ENEMY_DEATH);
            isAIWorking = false;
            ResetArrows(this.aiObjects[currentAINumber].tag);
            whoosh_DL.gameObject.SetActive(true);
            whoosh_DR.gameObject.SetActive(true);
            whoosh_DL.Play();
            whoosh_DR.Play();

            Total_Enemies_Killed = Total_Enemies_Killed + crossbowmanScore;
            Global.currentScore = Total_Enemies_Killed;
            Global.totalScoreCounter = Global.totalScoreCounter + crossbowmanScore;

            Enemies_Killed_in_curr_wave++;
            Check_For_Next_Wave();
            Achievements_SCORE();
            Global.jumpOverCounter++;
            Achievements_JUMPOVER();
            MissionHandler.instance.CheckMission(currentAINumber);
        }
    }

    /// <summary>
    /// Collision report for bombs and the fireball, which sit in slot currentAINumber + 1. Hitting
    /// the player ends the run. A shield block sends the projectile back and enables the collider
    /// of the tower or dragon it is heading for. A returned bomb reaching its tower, or a returned
    /// fireball reaching the dragon, scores.
    /// </summary>
    public void ChariotUpShieledAction(Transform obj)
    {
        switch (obj.tag)
        {
            case "Fighter":
                ResetArrows(aiObjects[currentAINumber + 1].tag);
                // A currentAINumber above 2 means a bomb or the fireball; only those play the
                // blast and, one second later, the scorch image.
                if (currentAINumber > 2)
                {
                    blastParticle.Play();
                    if(currentAINumber==5)
                        SoundManager.instance.PlaySoundState(SoundState.HERO_BURN);
                    else
				        SoundManager.instance.PlaySoundState(SoundState.BOMB_BLAST_HERO);
                    //Blast Impact Image to be displayed

                    Invoke("BlastImpact", 1.0f);
                }
                GameOver(currentAINumber);

                break;

            case "Shield_Block":
                SoundManager.instance.PlaySoundState(SoundState.SHIELD_BLOCK);
                shieldHit.transform.position = obj.position;
                shieldHit.Play(true);

                switch (currentAINumber)
                {
                    case 5:
                        dragonCollider.enabled = true;
                        // Reversing aiDirection sends the fireball back along its up axis, and
                        // enabling the dragon's collider lets the fireball hit it.
                        aiDirection = aiObjects[6].transform.up;
                        // The fireball deflect counter stops growing once it reaches the
                        // achievement's unlock value.
                        if (Global.fireballDeflectCounter < AchievementManager.achievementUnlockValue[(int)Achivement.Deflect_5_fireballs])
                        {
                            Global.fireballDeflectCounter++;
                            Achievements_FIREBALLDEFLECT();
                        }
                        break;
                    case 3:
                        // A negative BombSpeed plays the bomb animation backwards, sending the
                        // bomb back to the tower whose collider has just been enabled.
                        bomb_RT_Animator.SetFloat("BombSpeed", -bombSpeed);
                        towerRightCollider.enabled = true;
                        break;

                    case 4:
                        bomb_LT_Animator.SetFloat("BombSpeed", -bombSpeed);
                        towerLeftCollider.enabled = true;
                        break;
                }
                break;

            case "TowerRight":
                isAIWorking = false;
                bomb_RT_Animator.SetTrigger("BombIdle");
                SoundManager.instance.PlaySoundState(SoundState.BOMB_BLAST_ENEMY);
                // Passes the bomb's name, so the object's name must match the ResetArrows case
                // label.
                ResetArrows(aiObjects[currentAINumber + 1].name);
                Total_Enemies_Killed = Total_Enemies_Killed + cannoneerScore;
                Global.currentScore = Total_Enemies_Killed;
                Global.totalScoreCounter = Global.totalScoreCounter + cannoneerScore;
                Enemies_Killed_in_curr_wave++;
                Check_For_Next_Wave();
                Achievements_SCORE();
                MissionHandler.instance.CheckMission(currentAINumber);
                if (Global.bombDeflectCounter < AchievementManager.achievementUnlockValue[(int)Achivement.Deflect_50_bombs])
                {
                	Global.bombDeflectCounter++;
                	Achievements_BOMBDEFLECT();
                }
                towerBlastParticleR.Play();

                break;

            case "TowerLeft":
                isAIWorking = false;
                bomb_LT_Animator.SetTrigger("BombIdle");
                SoundManager.instance.PlaySoundState(SoundState.BOMB_BLAST_ENEMY);
                ResetArrows(aiObjects[currentAINumber + 1].name);
                Total_Enemies_Killed = Total_Enemies_Killed + cannoneerScore;
                Global.currentScore = Total_Enemies_Killed;
                Global.totalScoreCounter = Global.totalScoreCounter + cannoneerScore;
                Enemies_Killed_in_curr_wave++;
                MissionHandler.instance.CheckMission(currentAINumber);
                Check_For_Next_Wave();
                Achievements_SCORE();
                if (Global.bombDeflectCounter < AchievementManager.achievementUnlockValue[(int)Achivement.Deflect_50_bombs])
                {
                	Global.bombDeflectCounter++;
                	Achievements_BOMBDEFLECT();
                }
                towerBlastParticleL.Play();

                break;

            case "Dragon":
                isAIWorking = false;
                Throw_FireBall = false;
                aiDirection = Vector2.left;
                dragonCollider.enabled = false;
                // Dragon hit: health drops by one and the bar shrinks by healthDecreaseAmount,
                // which is 1 divided by the health at spawn. A 7-health dragon's bar shrinks by
                // about 0.143 per hit and reaches 0 after 7 hits. dragonDamaging holds back
                // ShootPlayer until it is cleared.
                ResetArrows(aiObjects[currentAINumber + 1].tag);
                dragonHealth--;
                dragonHit.gameObject.SetActive(true);
                dragonHit.Play();
                dragonDamaging = true;
                dragonHealthBar.transform.localScale = new Vector3(dragonHealthBar.transform.localScale.x - healthDecreaseAmount, 1.0f, 1.0f);


                // At 0 health the dragon is defeated and dragonScore is added; any other hit adds
                // 1. Either way the hit counts as a kill in the wave.
                if (dragonHealth == 0)
                {
                    dragonHealthBar.parent.gameObject.SetActive(false);
                    dragonAnimator.SetTrigger("Defeated");
                    SoundManager.instance.PlaySoundState(SoundState.DRAGON_ROAR);
                    Global.dragonKilledCounter++;

                    Total_Enemies_Killed = Total_Enemies_Killed + dragonScore;
                    Global.totalScoreCounter = Global.totalScoreCounter + dragonScore;
                    Achievements_DRAGONKILLED();
                    MissionHandler.instance.CheckMission(currentAINumber);
                }
                else
                {
                    SoundManager.instance.PlaySoundState(SoundState.DRAGON_MOAN);
                    dragonAnimator.SetTrigger("Damage");
                    Total_Enemies_Killed++;
                    Global.totalScoreCounter++;
                }
                Global.currentScore = Total_Enemies_Killed;
                Enemies_Killed_in_curr_wave++;
                Check_For_Next_Wave();
                Achievements_SCORE();
                Global.jumpOverCounter++;
                Achievements_JUMPOVER();

                break;


        }
    }

    /// <summary>
    /// Absolute x scale of the dragon; its sign sets which way the dragon faces.
    /// </summary>
    public float dragonScale = 0.4f;

    /// <summary>
    /// Sends a defeated dragon toward the spawn point on the opposite side from where it hovered,
    /// flips its facing, and starts the exit animation. DragonGoing then starts the movement.
    /// </summary>
    public void DragonDefeat()
    {
        // Compares world x exactly, which works because target is always one of the fixed marker
        // transforms.
        if (target.position.x == dragonTargetPosR.transform.position.x)
        {
            target = dragonSpawnPosL.transform;
            dragon.transform.localScale = new Vector3(-dragonScale, dragon.transform.localScale.y, dragon.transform.localScale.z);
        }
        else
        {
            target = dragonSpawnPosR.transform;
            dragon.transform.localScale = new Vector3(dragonScale, dragon.transform.localScale.y, dragon.transform.localScale.z);
        }
        dragonAnimator.SetTrigger("DragonExit");
    }
    /// <summary>
    /// Starts the exit move. Clearing spawnDragon means no more fireballs are chosen, and
    /// isDragonGoing makes Stay deactivate the dragon when it arrives.
    /// </summary>
    public void DragonGoing()
    {
        spawnDragon = false;
        isDragonGoing = true;
        Throw_FireBall = false;
        moveDragon = true;
    }

    /// <summary>
    /// Starts a move without changing spawnDragon, so the dragon still counts as present.
    /// </summary>
    public void DragonGoingWithHealth()
    {
        moveDragon = true;
    }

    /// <summary>
    /// Collision report for the right tower spear. A shield block turns it to 179 + arrowRotation
    /// degrees so that FixedUpdateMe carries it back. Hitting the player ends the run with death
    /// type 0. Coming back into its tower scores spearmanScore and counts a deflect.
    /// </summary>
    public void TowerRightArrowAction(Transform obj)
    {
        switch (obj.tag)
        {
            case "Shield_Block":
                SoundManager.instance.PlaySoundState(SoundState.SHIELD_BLOCK);
                aiObjects[currentAINumber].localRotation = Quaternion.Euler(new Vector3(0, 0, 179 + arrowRotation));
                shieldHit.transform.position = obj.position;
                shieldHit.Play(true);
                break;

            case "Fighter":
                ResetArrows(aiObjects[currentAINumber].name);
                GameOver(0);
                break;

            case "TowerRight":
                SoundManager.instance.PlaySoundState(SoundState.ENEMY_DEATH);
                isAIWorking = false;
                ResetArrows(this.aiObjects[currentAINumber].name);
                whoosh_TR.gameObject.SetActive(true);
                whoosh_TR.Play();

                Total_Enemies_Killed = Total_Enemies_Killed + spearmanScore;
                Global.currentScore = Total_Enemies_Killed;
                Global.totalScoreCounter = Global.totalScoreCounter + spearmanScore;
                Enemies_Killed_in_curr_wave++;
                Check_For_Next_Wave();
                Achievements_SCORE();

                Global.deflectCounter++;
                Achievements_DEFLECT();
                MissionHandler.instance.CheckMission(currentAINumber);

                break;
        }
    }

    /// <summary>
    /// Same as TowerRightArrowAction for the left tower spear, with death type 1.
    /// </summary>
    public void TowerLeftArrowAction(Transform obj)
    {
        switch (obj.tag)
        {
            case "Shield_Block":
                SoundManager.instance.PlaySoundState(SoundState.SHIELD_BLOCK);
                aiObjects[currentAINumber].localRotation = Quaternion.Euler(new Vector3(0, 0, 179 + arrowRotation));
                shieldHit.transform.position = obj.position;
                shieldHit.Play(true);
                break;

            case "Fighter":
                ResetArrows(aiObjects[currentAINumber].name);
                GameOver(1);
                break;

            case "TowerLeft":
                SoundManager.instance.PlaySoundState(SoundState.ENEMY_DEATH);
                isAIWorking = false;
                ResetArrows(this.aiObjects[currentAINumber].name);
                whoosh_TL.gameObject.SetActive(true);
                whoosh_TL.Play();
                Total_Enemies_Killed = Total_Enemies_Killed + spearmanScore;
                Global.currentScore = Total_Enemies_Killed;
                Global.totalScoreCounter = Global.totalScoreCounter + spearmanScore;
                Enemies_Killed_in_curr_wave++;
                Check_For_Next_Wave();
                Achievements_SCORE();
                Global.deflectCounter++;
                Achievements_DEFLECT();
                MissionHandler.instance.CheckMission(currentAINumber);
                break;
        }
    }

    /// <summary>
    /// Death-type text indexed by the id passed to GameOver, which matches currentAINumber from 0
    /// (right spear) to 5 (dragon).
    /// </summary>
    string[] DeathTypeSTR ={"Right_Spear",
                            "Left_Spear",
                            "Bottom_Spear",
                            "Right_Bomb",
                            "Left_Bomb",
                            "Dragon"};
    /// <summary>
    /// Ends the run. A dragon that is not already leaving is sent to the far spawn point, the
    /// health bar is hidden, and DragonGoing plays. It records the death type, shows a random death
    /// message, clears isGameStart to stop attacks, starts the death animation and disables the
    /// four buttons. After 1.5 s of scaled time, Invoke_Death_State chooses the next menu. The id
    /// must be between 0 and 5.
    /// </summary>
    public void GameOver(int loDeathAnimation_ID)
    {
        if (!isDragonGoing)
        {
            isDragonGoing = true;

            if (target.position.x == dragonTargetPosR.transform.position.x)
            {
                target = dragonSpawnPosL.transform;
                dragon.transform.localScale = new Vector3(-dragonScale, dragon.transform.localScale.y, dragon.transform.localScale.z);
            }
            else
            {
                target = dragonSpawnPosR.transform;
                dragon.transform.localScale = new Vector3(dragonScale, dragon.transform.localScale.y, dragon.transform.localScale.z);
            }
            
        }
        dragonHealthBar.parent.gameObject.SetActive(false);
        dragonAnimator.SetTrigger("DragonGoing");
        
        isPlayerDie = true;
        DeathType = DeathTypeSTR[loDeathAnimation_ID];
        // Int Range excludes the upper bound, so every message index from 0 to Length − 1 can be
        // picked.
        Death_Msg_ID = UnityEngine.Random.Range(0, Death_Msgs.Length);
        Death_Label.text = Death_Msgs[Death_Msg_ID];
			SoundManager.instance.PlaySoundState(SoundState.GAME_OVER);
        
        isGameStart = false;
        
        Death_Anim_ID = loDeathAnimation_ID;
        
        InputHandler.instance.Death_Animations();
        Invoke("Invoke_Death_State", 1.5f);
        InGameButtons[0].enabled = false;
        InGameButtons[1].enabled = false;
        InGameButtons[2].enabled = false;
        InGameButtons[3].enabled = false;
    }




    /// <summary>
    /// Hides the four buttons and switches the menu system to the death menu.
    /// </summary>
    void GoToDeathMenu()
    {
        InGameButtons[0].gameObject.SetActive(false);
        InGameButtons[1].gameObject.SetActive(false);
        InGameButtons[2].gameObject.SetActive(false);
        InGameButtons[3].gameObject.SetActive(false);
        menusystem.changeState(StateID.DeathMenuState, false);
        Reset_ALL_Triggers();
    }

    /// <summary>
    /// Chooses between the death menu and the revive video offer. With no network connection, it
    /// goes straight to the death menu. When online, the offer needs fewer than 2 revives used and
    /// a score of at least 9 while Global.deathCounter is below 1, or at least 5 after that. For
    /// example, a score of 7 goes to the death menu on the first death but gets the offer on a
    /// later one.
    /// </summary>
    void Invoke_Death_State()
    {
        // if internet connection is not there
        if (Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork && Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            Global.sourceScreen = "gameplay";
            Global.currentScreen = "game_over";
            GoToDeathMenu();
        }   //  internet is there
        else
        {
            if (Global.deathCounter < 1)
                Global.minimumScoreForReviveMenu = 9;
            else
                Global.minimumScoreForReviveMenu = 5;

            // if number of revive is less than allowed limit
            if (WatchVideoState.instance.numberOfReviveUsed < 2)
            {
                // if score is greater than minimum limit or gived minimum score
                if (Global.currentScore >= Global.minimumScoreForReviveMenu)
                {
                    //  increments the counter for number of video watched
                    Global.videoAdWatchedCounter++;

                    // show reward video menu to watch video
                    menusystem.changeState(StateID.WatchVideoState, false);
                    Reset_ALL_Triggers();

                }//	if (score is greater than minimum score) end
                else
                {
                    GoToDeathMenu();
                }
            }
            else
            {
                GoToDeathMenu();
            }
        }
    }

    /// <summary>
    /// Shuffles in place using the Fisher–Yates method: each position swaps with a random position
    /// at or after it. Range's int upper bound is exclusive, so r always stays in range. An empty
    /// array is left unchanged.
    /// </summary>
    void reshuffle(int[] arr)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            int tmp = arr[i];
            int r = UnityEngine.Random.Range(i, arr.Length);
            arr[i] = arr[r];
            arr[r] = tmp;
        }
    }

    /// <summary>
    /// Resets a run's state to the start. It builds the level's set of wave-text indexes, sets
    /// difficulty to 0 and loads its speeds, stops any playing blast, and clears the score, wave
    /// kills and attack flags. The player collider returns to a middle height of 4.41 until
    /// ShootPlayer resizes it.
    /// </summary>
    public void Reset_GamePlay()
    {
        random_wave_txtid_counter = 0;

        int counter_start = 0;

        // Each level draws its wave-end lines from its own block of indexes, running from
        // counter_start to counter_start + wave_end_txt_range − 1: a third of the array, starting
        // at 0, 33 or 66, with one extra index on level 2. With 99 lines, level 1 would use
        // indexes 33 to 65.
        switch (Global.levelID)
        {
            case 0:
                wave_end_txt_range = wave_end_text_Array_1.Length / 3;
                counter_start = 0;
                break;

            case 1:
                wave_end_txt_range = wave_end_text_Array_1.Length / 3;
                counter_start = 33;
                break;

            case 2:
                wave_end_txt_range = wave_end_text_Array_1.Length / 3 + 1;
                counter_start = 66;
                break;
        }

        random_wave_txtid = new int[wave_end_txt_range];
        for (int i = 0; i < random_wave_txtid.Length; i++)
        {
            random_wave_txtid[i] = i + counter_start;
        }
        reshuffle(random_wave_txtid);

        Global.isGamePaused = false;

        difficulty_ID = 0;
        death_anim_speed = death_AnimSpeed_Array[difficulty_ID];
        character_anim_speed = character_AnimSpeed_Array[difficulty_ID];
        enemy_anim_speed = enemy_AnimSpeed_Array[difficulty_ID];
        spear_speed = spear_speed_Array[difficulty_ID];
        bombSpeed = bombSpeedArray[difficulty_ID];
        dragonFireBallSpeed = fireBallSpeedArray[difficulty_ID];

        if (blastParticle.isPlaying)
        {
            blastParticle.Stop();
        }

        Wave_Delay_Time = 3.0f;

        arrowRotation = 20;

        wait_For_Wave = false;

        Reset_ALL_Triggers();
        Total_Enemies_Killed = 0;
        Global.currentScore = 0;
        Enemies_Killed_in_curr_wave = 0;
        isShoot = false;
        Death_Anim_ID = -1;
        style.fontSize = 20;
        Random_Delay = 0;
        isPlayChariotAnimation = false;
        isGameStart = false;
        aiDirection = Vector2.left;
        isAIWorking = false;
        Throw_Spear = false;
        enableInGameBtns = true;
        playerCollider.size = new Vector2(3.72f, 4.41f);
    }

    /// <summary>
    /// Returns the four spear projectiles to their home positions and rotations and clears their
    /// animation flags. It does not touch the bombs, the fireball or the in-flight flags.
    /// Check_For_Next_Wave calls it at each wave end.
    /// </summary>
    public void Reset_All_Arrows_Up_Down()
    {
        aiObjects[0].localPosition = aiObjectResetPos[0];
        play_Anim_RT= false;
        aiObjects[0].localRotation = Quaternion.Euler(new Vector3(0, 0, arrowRotation));

        aiObjects[1].localPosition = aiObjectResetPos[1];
        play_Anim_LT = false;
        aiObjects[1].localRotation = Quaternion.Euler(new Vector3(0, 0, arrowRotation));

        aiObjects[2].localPosition = aiObjectResetPos[2];
        aiObjects[3].localPosition = aiObjectResetPos[3];
        play_Anim_RB = false;
        play_Anim_LB = false;
        aiObjects[2].localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        aiObjects[3].localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    /// <summary>
    /// Does the same reset as Reset_All_Arrows_Up_Down, then deactivates the four spear objects.
    /// </summary>
    public void resetAndDisableArrow()
    {
        aiObjects[0].localPosition = aiObjectResetPos[0];
        play_Anim_RT = false;
        aiObjects[0].localRotation = Quaternion.Euler(new Vector3(0, 0, arrowRotation));

        aiObjects[1].localPosition = aiObjectResetPos[1];
        play_Anim_LT = false;
        aiObjects[1].localRotation = Quaternion.Euler(new Vector3(0, 0, arrowRotation));

        aiObjects[2].localPosition = aiObjectResetPos[2];
        aiObjects[3].localPosition = aiObjectResetPos[3];
        play_Anim_RB = false;
        play_Anim_LB = false;
        aiObjects[2].localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        aiObjects[3].localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        aiObjects[0].gameObject.SetActive(false);
        aiObjects[1].gameObject.SetActive(false);
        aiObjects[2].gameObject.SetActive(false);
        aiObjects[3].gameObject.SetActive(false);
    }

    /// <summary>
    /// On level 2, brings a dragon in when inGameWaveCounter is a multiple of dragonSpawninterval
    /// and no dragon is present. A coin flip picks the side: the dragon starts at world x −13 or
    /// 13, faces inward, and heads for that side's hover point. Its collider stays off until a
    /// fireball is deflected. Health follows the dragonBaseHP formula up to the cap, or is 2 with
    /// the cheat on, and healthDecreaseAmount is set so the full bar empties in that many hits.
    /// </summary>
    void CheckDragonForSpawn()
    {
        if ((inGameWaveCounter % dragonSpawninterval) == 0 && Global.maxEnemy == 6 && !spawnDragon)
        {
            spawnDragon = true;
            moveDragon = true;

            if (Global.isTutorialForDragon)
            {
                InputHandler.instance.enableButton = false;
            }

            SoundManager.instance.PlaySoundState(SoundState.DRAGON_ROAR);
            int random = UnityEngine.Random.Range(0, 2);

            if (random == 0)
            {
                dragon.transform.position = new Vector3(-13, dragon.transform.position.y, dragon.transform.position.z);
                dragon.transform.localScale = new Vector3(dragonScale, dragon.transform.localScale.y, dragon.transform.localScale.z);
                spawnLeft = true;
                spawnRight = false;
                target = dragonTargetPosL.transform;
            }
            else
            {
                dragon.transform.position = new Vector3(13, dragon.transform.position.y, dragon.transform.position.z);
                dragon.transform.localScale = new Vector3(-dragonScale, dragon.transform.localScale.y, dragon.transform.localScale.z);
                spawnRight = true;
                spawnLeft = false;
                target = dragonTargetPosR.transform;
            }

            dragon.SetActive(true);
            dragonCollider.enabled = false;
            dragonHealthBar.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            dragonAnimator.enabled = true;
            // Rebind resets the animator's state before the entry trigger, so a dragon reused
            // later in the run starts fresh.
            dragonAnimator.Rebind();
            dragonAnimator.SetTrigger("AnyStateToEntry");

            dragonSpawnCounter++;
            dragonHealth = dragonBaseHP + (dragonHealthIncrementHP * dragonSpawnCounter);
            if (dragonHealth > maxDragonHP)
            {
                dragonHealth = maxDragonHP;
            }

            if (Global.isCheatEnabled) { dragonHealth = 2; }
            dragonMaxHealth = string.Empty + dragonHealth;
            healthDecreaseAmount = (1.0f / dragonHealth);
            dragonHealthBar.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Bar width removed per dragon hit. The field is static, so all instances share it.
    /// </summary>
    static float healthDecreaseAmount;

    /// <summary>
    /// Runs after each kill but acts only when the wave's kills equal
    /// maxEnemies_Array[difficulty_ID]. It then counts the wave, checks missions, may spawn a
    /// dragon, plays the milestone and high-score effects, shows the wave-end or SPEED UP text,
    /// resets the spears, and starts the break that UpdateMe ends.
    /// </summary>
    void Check_For_Next_Wave()
    {
        if (Enemies_Killed_in_curr_wave == maxEnemies_Array[difficulty_ID])
        {
            System.GC.Collect();
            Global.waveCounter++;
            MissionHandler.instance.CheckMission(-1);
            MissionHandler.instance.ShowInGameCollectibles();

            if (!spawnDragon)
            {
                inGameWaveCounter++;
            }
            CheckDragonForSpawn();

            Global.waveCounterForAchievement++;

            // Milestone check: the first wave end with a score at or above counter × 25 plays the
            // excitement animation and moves the target up by 25. For example, a wave ending at 27
            // fires it, and the next one needs 50. The high-score effects play at most once per
            // run, and only when canBeatHighScore allows.
            if (Global.currentScore >= (counter * 25))
            {
                counter++;
                playerAnimator.speed = 1.3f;
					playerAnimator.SetTrigger("Excitement");
                if (canBeatHighScore && Global.currentScore > Global.levelHighestScore[Global.levelID])
                {
					if (isExiteAnimPlayed==false)
					{
						isExiteAnimPlayed=true;
	                    PlayHighScoreParticle();
					}
                }
            }
            else if (canBeatHighScore && Global.currentScore > Global.levelHighestScore[Global.levelID]){
				if (isExiteAnimPlayed==false)
				{
					playerAnimator.speed = 1.3f;
						playerAnimator.SetTrigger("Excitement");
					isExiteAnimPlayed=true;
					PlayHighScoreParticle();
				}
			}

            Achievements_WAVE();

				SoundManager.instance.PlaySoundState(SoundState.CHEER);
            
            // difficulty_ID is held at 18 here so that the look-ahead at difficulty_ID + 1 stays
            // within 20 entries. UpdateMe may raise it back to 19 after the break.
            if (difficulty_ID > 18)
            {
                difficulty_ID = 18;
            }

            // Looks ahead to the difficulty the next wave will use. If that difficulty is a
            // speed-up, the blinking red warning is shown instead of the normal lines.
            if (!wave_SpeedUp_Array[difficulty_ID + 1])
            {
                if (Global.levelID == 0)
                {
                    if (Global.isTutorial) { waveTextHead.text = "OKAY"; waveTextSubHead.text = "Now you die!"; }
                    else{
                        waveTextHead.text = wave_end_text_Array_1[random_wave_txtid[random_wave_txtid_counter]];
                        waveTextSubHead.text = wave_end_text_Array_2[random_wave_txtid[random_wave_txtid_counter]];
                    }
                }
                else
                {
                    waveTextHead.text = wave_end_text_Array_1[random_wave_txtid[random_wave_txtid_counter]];
                    waveTextSubHead.text = wave_end_text_Array_2[random_wave_txtid[random_wave_txtid_counter]];
                }
            }
            else
            {
				waveTextHead.GetComponent<Outline>().effectColor = new Color32(18, 18, 18, 255);
				waveTextHead.GetComponent<Shadow>().effectColor = new Color32(18, 18, 18, 255);
                waveTextHead.text = "<color=#E21212FF>SPEED UP!</color>";
                waveTextSubHead.text = "ENEMY GETTING FASTER...";
				isBlink = true;
				StartCoroutine (TextBlink());
            }

            Reset_All_Arrows_Up_Down();

            wait_For_Wave = true;
            time_gap_counter = Time.time;

            // Moves to the next shuffled line; after the last one, reshuffles and starts again
            // from 0.
            if (random_wave_txtid_counter < random_wave_txtid.Length - 1)
                random_wave_txtid_counter++;
            else
            {
                random_wave_txtid_counter = 0;
                reshuffle(random_wave_txtid);
            }

        }
    }

	/// <summary>
	/// Alternates the wave head between its text and empty every 0.4 s of scaled time until isBlink
	/// is false. isBlink is checked once per full cycle, so the loop can run up to 0.8 s after
	/// being stopped, but in that time it only blanks the label.
	/// </summary>
	public IEnumerator TextBlink()
	{
		string lotext = waveTextHead.text;
		while(isBlink)
		{
			waveTextHead.text = lotext;
			yield return new WaitForSeconds (0.4f);
			waveTextHead.text = string.Empty;
			yield return new WaitForSeconds (0.4f);
		}
	}
    private void Reset_ALL_Triggers()
    {
    }

    /// <summary>
    /// Asks the achievement manager about each score achievement whose unlock value has been
    /// reached: three by run score and two by lifetime total. It asks again on every later call, so
    /// checkAchivement receives repeated requests.
    /// </summary>
    void Achievements_SCORE()
    {
        if (Global.currentScore >= AchievementManager.achievementUnlockValue[(int)Achivement.Reach_a_score_of_20])
        {
            AchievementManager.instance.checkAchivement(Achivement.Reach_a_score_of_20);
        }
        if (Global.currentScore >= AchievementManager.achievementUnlockValue[(int)Achivement.Reach_a_score_of_50])
        {
            AchievementManager.instance.checkAchivement(Achivement.Reach_a_score_of_50);
        }
        if (Global.currentScore >= AchievementManager.achievementUnlockValue[(int)Achivement.Reach_a_score_of_100])
        {
            AchievementManager.instance.checkAchivement(Achivement.Reach_a_score_of_100);
        }
        if (Global.totalScoreCounter >= AchievementManager.achievementUnlockValue[(int)Achivement.Kill_100_soldiers])
        {
            AchievementManager.instance.checkAchivement(Achivement.Kill_100_soldiers);
        }
        if (Global.totalScoreCounter >= AchievementManager.achievementUnlockValue[(int)Achivement.Kill_1000_soldiers])
        {
            AchievementManager.instance.checkAchivement(Achivement.Kill_1000_soldiers);
        }
    }
    /// <summary>
    /// Same check for waves survived, using Global.waveCounterForAchievement.
    /// </summary>
    void Achievements_WAVE()
    {
        if (Global.waveCounterForAchievement >= AchievementManager.achievementUnlockValue[(int)Achivement.Survive_the_first_wave])
        {
            AchievementManager.instance.checkAchivement(Achivement.Survive_the_first_wave);
        }
        if (Global.waveCounterForAchievement >= AchievementManager.achievementUnlockValue[(int)Achivement.Survive_the_second_wave])
        {
            AchievementManager.instance.checkAchivement(Achivement.Survive_the_second_wave);
        }
        if (Global.waveCounterForAchievement >= AchievementManager.achievementUnlockValue[(int)Achivement.Survive_five_waves])
        {
            AchievementManager.instance.checkAchivement(Achivement.Survive_five_waves);
        }
        if (Global.waveCounterForAchievement >= AchievementManager.achievementUnlockValue[(int)Achivement.Survive_ten_waves])
        {
            AchievementManager.instance.checkAchivement(Achivement.Survive_ten_waves);
        }
        if (Global.waveCounterForAchievement >= AchievementManager.achievementUnlockValue[(int)Achivement.Survive_fifteen_waves])
        {
            AchievementManager.instance.checkAchivement(Achivement.Survive_fifteen_waves);
        }
        if (Global.waveCounterForAchievement >= AchievementManager.achievementUnlockValue[(int)Achivement.Survive_50_waves])
        {
            AchievementManager.instance.checkAchivement(Achivement.Survive_50_waves);
        }
        // At Global.waveCounter 15, the wave-end text set widens to cover every line in the array,
        // reshuffled, so later waves can show lines from any level's block.
        switch (Global.waveCounter)
        {
            case 15: wave_end_txt_range = wave_end_text_Array_1.Length; random_wave_txtid = new int[wave_end_txt_range]; for (int i = 0; i < random_wave_txtid.Length; i++) { random_wave_txtid[i] = i; } reshuffle(random_wave_txtid); break;

        }

    }
    /// <summary>
    /// Spear deflect achievements, checked against Global.deflectCounter.
    /// </summary>
    void Achievements_DEFLECT()
    {
        if (Global.deflectCounter >= AchievementManager.achievementUnlockValue[(int)Achivement.Deflect_50_spears])
        {
            AchievementManager.instance.checkAchivement(Achivement.Deflect_50_spears);
        }
        if (Global.deflectCounter >= AchievementManager.achievementUnlockValue[(int)Achivement.Deflect_100_spears])
        {
            AchievementManager.instance.checkAchivement(Achivement.Deflect_100_spears);
        }
        if (Global.deflectCounter >= AchievementManager.achievementUnlockValue[(int)Achivement.Deflect_250_spears])
        {
            AchievementManager.instance.checkAchivement(Achivement.Deflect_250_spears);
        }
    }
    void Achievements_BOMBDEFLECT()
    {
        if (Global.bombDeflectCounter >= AchievementManager.achievementUnlockValue[(int)Achivement.Deflect_50_bombs])
        {
            AchievementManager.instance.checkAchivement(Achivement.Deflect_50_bombs);
        }
    }

    void Achievements_FIREBALLDEFLECT()
    {
        if (Global.fireballDeflectCounter >= AchievementManager.achievementUnlockValue[(int)Achivement.Deflect_5_fireballs])
        {
            AchievementManager.instance.checkAchivement(Achivement.Deflect_5_fireballs);
        }
    }
    void Achievements_DRAGONKILLED()
    {
        if (Global.dragonKilledCounter >= AchievementManager.achievementUnlockValue[(int)Achivement.Slay_a_dragon])
        {
            AchievementManager.instance.checkAchivement(Achivement.Slay_a_dragon);
        }
        if (Global.dragonKilledCounter >= AchievementManager.achievementUnlockValue[(int)Achivement.Slay_5_dragons])
        {
            AchievementManager.instance.checkAchivement(Achivement.Slay_5_dragons);
        }
    }
    void Achievements_JUMPOVER()
    {
        if (Global.jumpOverCounter >= AchievementManager.achievementUnlockValue[(int)Achivement.Jump_over_100_spears])
        {
            AchievementManager.instance.checkAchivement(Achivement.Jump_over_100_spears);
        }
        if (Global.jumpOverCounter >= AchievementManager.achievementUnlockValue[(int)Achivement.Jump_over_500_spears])
        {
            AchievementManager.instance.checkAchivement(Achivement.Jump_over_500_spears);
        }
    }

    /// <summary>
    /// After a revive with a dragon present, cancels its exit and flies it back in from a random
    /// side in the same way as CheckDragonForSpawn, keeping its health and the bar's current width.
    /// </summary>
    public void ReviveAfterFireBallDeath()
    {
        if (spawnDragon)
        {
            isDragonGoing = false;
            moveDragon = true;
            int random = UnityEngine.Random.Range(0, 2);

            if (random == 0)
            {
                dragon.transform.position = new Vector3(-13, dragon.transform.position.y, dragon.transform.position.z);
                dragon.transform.localScale = new Vector3(dragonScale, dragon.transform.localScale.y, dragon.transform.localScale.z);
                spawnLeft = true;
                spawnRight = false;
                target = dragonTargetPosL.transform;
            }
            else
            {
                dragon.transform.position = new Vector3(13, dragon.transform.position.y, dragon.transform.position.z);
                dragon.transform.localScale = new Vector3(-dragonScale, dragon.transform.localScale.y, dragon.transform.localScale.z);
                spawnRight = true;
                spawnLeft = false;
                target = dragonTargetPosR.transform;
            }

            dragon.SetActive(true);

            dragonAnimator.enabled = true;
            dragonAnimator.Rebind();
            dragonHealthBar.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns both bombs to their home positions and resets their animators after a revive.
    /// </summary>
    public void ResetBombAfterRevive()
    {
        aiObjects[4].localPosition = new Vector2(aiObjectResetPos[4].x, aiObjectResetPos[4].y);
        aiObjects[5].localPosition = new Vector2(aiObjectResetPos[5].x, aiObjectResetPos[5].y);
        bomb_RT_Animator.Rebind();
        bomb_LT_Animator.Rebind();
    }

    /// <summary>
    /// Starts the bomb animation on the current side at bombSpeed and starts its trail. A shield
    /// block later sets BombSpeed negative to reverse it.
    /// </summary>
    public void ThrowBomb()
    {
        switch (currentAINumber)
        {
            case 3:
                bomb_RT_Animator.SetFloat("BombSpeed", bombSpeed);
                bomb_RT_Animator.SetTrigger("BombAway");
                bombParticleR.Play();
                break;

            case 4:
                bomb_LT_Animator.SetFloat("BombSpeed", bombSpeed);
                bomb_LT_Animator.SetTrigger("BombAway");
                bombParticleL.Play();
                break;
        }
    }

    /// <summary>
    /// Shows the scorch overlays for level 1 or 2 at fixed alphas; level 0 has none. It is invoked
    /// one second after a death from a bomb or fireball.
    /// </summary>
    public void BlastImpact()
    {
        switch (Global.levelID)
        {
            case 1:
                blastImpactBG2.SetActive(true);
                blastImpactBG3.SetActive(false);
                burnedImpactBG2.color = new Color(burnedImpactBG2.color.r, burnedImpactBG2.color.g, burnedImpactBG2.color.b, 0.8f);
                blastImpactBG2.GetComponent<SpriteRenderer>().color = new Color(blastImpactBG2.GetComponent<SpriteRenderer>().color.r, blastImpactBG2.GetComponent<SpriteRenderer>().color.g, blastImpactBG2.GetComponent<SpriteRenderer>().color.b, 0.94f);
                break;
            case 2:
                blastImpactBG2.SetActive(false);
                blastImpactBG3.SetActive(true);
                burnedImpactBG3.color = new Color(burnedImpactBG3.color.r, burnedImpactBG3.color.g, burnedImpactBG3.color.b, 0.8f);
                blastImpactBG3.GetComponent<SpriteRenderer>().color = new Color(blastImpactBG3.GetComponent<SpriteRenderer>().color.r, blastImpactBG3.GetComponent<SpriteRenderer>().color.g, blastImpactBG3.GetComponent<SpriteRenderer>().color.b, 0.58f);
                break;
        }
    }

    /// <summary>
    /// Fades both overlays of the current level from 0.8 alpha in steps of 0.02, waiting 0.01 s of
    /// scaled time between steps, for about 40 steps. Each wait lasts at least one frame, so at 60
    /// fps the fade takes about 0.7 s.
    /// </summary>
    public IEnumerator FadeBlastImpact()
    {
        float decreaseRate = 0.02f;
        float alpha = 0.8f;
        bool go = true;

        while (go)
        {
            alpha = alpha - decreaseRate;
            switch (Global.levelID)
            {
                case 1:
                    burnedImpactBG2.color = new Color(burnedImpactBG2.color.r, burnedImpactBG2.color.g, burnedImpactBG2.color.b, alpha);
                    blastImpactBG2.GetComponent<SpriteRenderer>().color = new Color(blastImpactBG2.GetComponent<SpriteRenderer>().color.r, blastImpactBG2.GetComponent<SpriteRenderer>().color.g, blastImpactBG2.GetComponent<SpriteRenderer>().color.b, alpha);
                    break;
                case 2:
                    burnedImpactBG3.color = new Color(burnedImpactBG3.color.r, burnedImpactBG3.color.g, burnedImpactBG3.color.b, alpha);
                    blastImpactBG3.GetComponent<SpriteRenderer>().color = new Color(blastImpactBG3.GetComponent<SpriteRenderer>().color.r, blastImpactBG3.GetComponent<SpriteRenderer>().color.g, blastImpactBG3.GetComponent<SpriteRenderer>().color.b, alpha);
                    break;
            }
            if (alpha <= 0.0f)
            {
                go = false;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }
}
