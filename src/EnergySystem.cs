/*
 * Keeps the player's energy points in PlayerPrefs, charges a fixed cost per run, regenerates
 * points over time up to a cap, and grants bonuses for logins, video ads, invites and energy
 * packs, mirroring the value onto HUD, menu and popup texts. Besides the count it stores a
 * countdown start time, which is empty when no countdown runs, and two login-bonus flags. Update
 * keeps calling RegenerateEnergyPoints while a start time is stored; spending below the cap starts
 * the countdown and reaching the cap clears it. In pause and level selection with an item
 * unlocked, the shown value subtracts the current mission's energy points. ShowAddEffect animates
 * a gain as one flying heart per point.
 */
using System;
using System.Globalization;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class EnergySystem : MonoBehaviour
{
    // Energy system related value
    public static int defaultEPValue = 10;

    public static int googlPlayLoginEP = 3;
    public static int fbLoginEP = 3;
    public static int regenerationRate = 1;
    public static int fbInviteEP = 5;
    public static int numberOfFriendInviteForReward = 1;

    /// <summary>
    /// Regeneration only fills up to this cap; AddEnergyPoints does not clamp, so ads, logins and
    /// packs can push the stored value above it.
    /// </summary>
    public static int maxRegeneratingEnergyPoints = 10;
    public static int regenerationTimePerEP = 10; // In minutes

    public static int watchAdsFreeLifeEP = 2;
    public static int notificationCondition = 50;
    /// <summary>
    /// Cost of one run; LoadSceneWithEnergySystem only starts a run when at least this many points
    /// are stored.
    /// </summary>
    public static int deleteEPPerRun = 1;
    /// <summary>
    /// Set by the first Awake only, so a later copy of this component never replaces it.
    /// </summary>
    public static EnergySystem instance;

    // TOP HUD elements
    public Transform heathMainPosition;

    public Transform heathIncreaseImage;
    public Text HUDEPText;
    public Text loginSuccessPopupHUDText;
    public Text loginSuccessPopupInfoText;
    public Text loginSuccessPopupEPText;
    public Button claimButton;
    public GameObject fbInviteFriendPopUp;
    public GameObject loginSuccessPopup;
    public GameObject energyPopup;
    public GameObject healthLableHUD;

    // EP properties
    private int minEnergyPoints = 0;

    /// <summary>
    /// Final value of the current add animation; MoveHeartToEP compares each heart's value with it
    /// to find the last heart.
    /// </summary>
    private int addEPCounter;

    /// <summary>
    /// Every read and write goes straight to PlayerPrefs; the setter does no range check, so
    /// callers keep the value in range.
    /// </summary>
    public int EnergyPoints
    {
        get
        {
            return PlayerPrefs.GetInt("EnergyPoints", defaultEPValue);
        }
        set
        {
            PlayerPrefs.SetInt("EnergyPoints", value);
        }
    }

    public string RegenerationTime
    {
        get
        {
            // Empty means no regeneration countdown is running; otherwise it holds the start time
            // in the invariant culture.
            return PlayerPrefs.GetString("RegenerationTime", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("RegenerationTime", value);
        }
    }

    /// <summary>
    /// Once set, SetEnergyPointForSocial hides the Google Play bonus buttons instead of labelling
    /// them.
    /// </summary>
    public bool IsGooglePlayeLoginEPAdded
    {
        get { return PlayerPrefsX.GetBool("IsGooglePlayeLoginEPAdded", false); }
        set { PlayerPrefsX.SetBool("IsGooglePlayeLoginEPAdded", value); }
    }

    public bool IsFBLoginEPAdded
    {
        get { return PlayerPrefsX.GetBool("IsFBLoginEPAdded", false); }
        set { PlayerPrefsX.SetBool("IsFBLoginEPAdded", value); }
    }

    /// <summary>
    /// Countdown text built by RegenerateEnergyPoints and emptied when the countdown stops.
    /// </summary>
    public string remainingTimeForEP = string.Empty;

    // All energy system UI buttons done references here
    public GameObject watchAdsButtonActive;

    public GameObject watchAdsButtonDisabled;
    public GameObject plusButtonEnabled;

    public UnityEngine.Animator EPRemoveAnimation;

    // Level screen
    public Text levelScreenEPText;

    // Pause menu
    public Text pauseMenuScreenEPText;

    // Death menu
    public Text deathMenuEPText;

    // Energy popup
    public Text energyPopupEP;

    public Text energyPopupWatchAdsFreeEP;
    public Text energyPopupWatchAdsDisabledFreeEP;
    public Text levelScreenFBButtonEP;
    public Text levelScreenGooglePlayButtonEP;
    public Text levelScreenInviteFriendButtonEP;
    public Text levelScreenInviteFriendPopupEP;
    public Text friendInviteButtonText;
    public Text deathMenuFBButtonEP;
    public Text deathMenuGooglePlayButtonEP;
    public Text settingScreenFBButtonEP;
    public Text settingScreenGooglePlayButtonEP;
    public Text energyPopupWatchAdText;
    public Text moreEPInTimeText;
    public Text energyPopupMoreEPInTimeText;

    public Text[] energyPackEnergyValues;
    public Text[] eneryPackPrice;

    // energy animation related variable
    public Transform epWatchAdEnergyPopupScreen;

    public Transform epGPLoginScreen;
    public Transform epCollectiblePopup;
    public Transform epPackOneEnergyPopup;
    public Transform epPackTwoEnergyPopup;
    public Transform epPackThreeEnergyPopup;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        SetEnergyPointForSocial();

        // At or above the cap no countdown is needed, so the timer bar starts hidden.
        if (EnergyPoints >= maxRegeneratingEnergyPoints)
        {
            ShowEPTimeBar(false);
        }
    }

    void Update()
    {
        // Regeneration only runs while a countdown start time is stored.
        if (!RegenerationTime.Equals(string.Empty))
        {
            RegenerateEnergyPoints();
        }
    }

    /// <summary>
    /// Records the analytics screen name for the current menu and then grants watchAdsFreeLifeEP;
    /// any other state leaves Global.currentScreen unchanged.
    /// </summary>
    public void AdEPAfterWatchAd()
    {
        switch (Global.currentStateID.ToString())
        {
            case "LevelSelectionState":
                Global.currentScreen = "locationselect";
                break;
            case "PauseMenuState":
                Global.currentScreen = "game_pause";
                break;
            case "DeathMenuState":
                Global.currentScreen = "game_over";
                break;
        }
        AddEnergyPoints(watchAdsFreeLifeEP);
    }

    public void AddEnergyPoints(int loEnergyPoints)
    {
        // The points are stored first; ep is then the shown value, lowered by the current
        // mission's energy points in pause or level selection when an item is unlocked.
        EnergyPoints += loEnergyPoints;
        int ep = EnergyPoints;
        if (MenuSystem.instance.CurrentStateID == StateID.PauseMenuState || MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState)
        {
            if (MissionMenuState.instance.anyItemUnlocked)
            {
                ep = EnergyPoints - MissionHandler.instance.GetCurrentMissionEnergyPoints(false);
            }
        }

        // The cap test uses the shown value: for example 9 stored plus 2 is 11, minus 3 mission
        // points gives 8, so the countdown keeps running.
        if (ep >= maxRegeneratingEnergyPoints)
        {
            RegenerationTime = string.Empty;
            ShowEPTimeBar(false);
        }
        SetEnergyPoints();
        SetEnergyPointForSocial();
    }

    /// <summary>
    /// Expects EnergyPoints to already include the gain: with a shown value of 12 and 3 added, the
    /// HUD is first set to 9 and the hearts carry 10, 11 and 12.
    /// </summary>
    public IEnumerator ShowAddEffect(string screenName, int loEnergyPoints)
    {
        int ep = EnergyPoints;
        if (MenuSystem.instance.CurrentStateID == StateID.PauseMenuState || MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState)
        {
            if (MissionMenuState.instance.anyItemUnlocked)
            {
                ep = EnergyPoints - MissionHandler.instance.GetCurrentMissionEnergyPoints(false);
            }
        }
        // Remembered so that only the heart carrying this value does the final clean-up.
        addEPCounter = ep;
        Vector2 loPosition = Vector2.zero;
        int increamentAmount = ep - loEnergyPoints;
        HUDEPText.text = increamentAmount.ToString();

        // An unknown screenName leaves the hearts starting at Vector2.zero.
        switch (screenName)
        {
            case "WatchAds":
                loPosition = epWatchAdEnergyPopupScreen.localPosition;
                break;

            case "CollectiblePopup":
                loPosition = epCollectiblePopup.localPosition;
                break;

            case "Login":
                loPosition = epGPLoginScreen.localPosition;
                break;

            case "EPPackOne":
                loPosition = epPackOneEnergyPopup.localPosition;
                break;

            case "EPPackTwo":
                loPosition = epPackTwoEnergyPopup.localPosition;
                break;

            case "EPPackThree":
                loPosition = epPackThreeEnergyPopup.localPosition;
                break;
        }

        // One heart per point; the sound pitch is reset to 0.5 and then raised 0.1 per heart,
        // giving 0.5, 0.6, 0.7 and so on.
        for (int i = 0; i < loEnergyPoints; i++)
        {
            SoundManager.instance.coinAddSoundSrc.pitch = 0.5f;
            SoundManager.instance.coinAddSoundSrc.pitch += 0.1f * i;
            StartCoroutine(MoveHeartToEP(loPosition, ++increamentAmount));
            // Three frames between launches space the hearts apart along the path.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        }
        // A short pause before the login follow-ups below.
        yield return new WaitForSeconds(0.2f);

        // After a login reward in the death menu, with the Facebook bonus already claimed, the
        // leaderboard is requested.
        if (instance.IsFBLoginEPAdded && screenName == "Login" && MenuSystem.instance.CurrentStateID == StateID.DeathMenuState)
        {
            DeathMenuState.instance.showApp42LeaderBord();
        }

        // If the leaderboard was already requested, its popup is opened and today's Facebook
        // friends are fetched.
        if (DeathMenuState.isShowApp42LeaderboardCalled && screenName == "Login" && MenuSystem.instance.CurrentStateID == StateID.DeathMenuState)
        {
            DeathMenuState.instance.leaderbordPOpup.SetActive(true);

            App42LeaderBoard.instance.getTodayFriendsFromFB();
        }
    }

    /// <summary>
    /// Clones heathIncreaseImage under the same parent and moves it 20 units per frame toward
    /// heathMainPosition; MoveTowards never overshoots, so the distance reaches exactly zero and
    /// the loop ends.
    /// </summary>
    private IEnumerator MoveHeartToEP(Vector2 loPosition, int increamentAmount)
    {
        GameObject loObj = GameObject.Instantiate(heathIncreaseImage.gameObject);
        loObj.transform.parent = heathIncreaseImage.parent;
        loObj.transform.localPosition = loPosition;
        loObj.SetActive(true);
        SoundManager.instance.PlaySoundState(SoundState.HEART_ADD);
        while (Vector2.Distance(loObj.transform.localPosition, heathMainPosition.localPosition) > 0)
        {
            loObj.transform.localPosition = Vector2.MoveTowards(loObj.transform.localPosition, heathMainPosition.localPosition, 20);
            yield return new WaitForEndOfFrame();
        }

        // Each arriving heart shows the count it carries and plays the add animation.
        HUDEPText.text = increamentAmount.ToString();
        EPRemoveAnimation.SetTrigger("AddEP");

        // Only the last heart recomputes the true shown value, resets the pitch, closes the login
        // popup with Global.loginEP cleared, and checks for a rank upgrade when the item unlock
        // popup is open.
        if (increamentAmount == addEPCounter)
        {
            int ep = EnergyPoints;
            if (MenuSystem.instance.CurrentStateID == StateID.PauseMenuState || MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState)
            {
                if (MissionMenuState.instance.anyItemUnlocked)
                {
                    ep = EnergyPoints - MissionHandler.instance.GetCurrentMissionEnergyPoints(false);
                }
            }
            HUDEPText.text = ep.ToString();
            SoundManager.instance.coinAddSoundSrc.pitch = 0.5f;

            if (loginSuccessPopup.activeSelf)
            {
                Global.loginEP = 0;
                loginSuccessPopup.SetActive(false);
            }

            if (DeathMenuState.instance.itemUnlockPopup.activeSelf)
            {
                DeathMenuState.instance.CheckForRankUpgrade();
            }
        }
        // Each clone is destroyed once it arrives.
        Destroy(loObj);
    }

    public void RemoveEnergyPoints()
    {
        // The points are subtracted before the checks, so the cap test sees the new value.
        EnergyPoints -= deleteEPPerRun;

        // A countdown starts only when none is running, stamped with the invariant culture so
        // RegenerateEnergyPoints can parse it back.
        if (EnergyPoints < maxRegeneratingEnergyPoints && RegenerationTime.Equals(string.Empty))
        {
            RegenerationTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            ShowEPTimeBar(true);
        }

        // Clamps to minEnergyPoints, so the stored value never stays negative.
        if (EnergyPoints < minEnergyPoints)
        {
            EnergyPoints = minEnergyPoints;
        }

        // For game analytics
        switch (Global.currentStateID.ToString())
        {
            // Sets the analytics screen name for the menu the run was started from.
            case "LevelSelectionState":
                Global.currentScreen = "locationselect";
                break;
            case "PauseMenuState":
                Global.currentScreen = "game_pause";
                break;
            case "DeathMenuState":
                Global.currentScreen = "game_over";
                break;
        }
    }

    /// <summary>
    /// With energy enabled, a run costs deleteEPPerRun: the points are spent, the removal animation
    /// plays and the scene loads half a second later; with too few points nothing happens. With
    /// energy disabled the scene loads at once.
    /// </summary>
    public void LoadSceneWithEnergySystem()
    {
        if (Global.isEnergyEnabled)
        {
            if (EnergyPoints >= deleteEPPerRun)
            {
                RemoveEnergyPoints();
                ShowRemoveEPEffect();
                // Invoke looks the method up by name, so renaming LoadSceneAfterEffect would
                // silently stop the load.
                Invoke("LoadSceneAfterEffect", 0.5f);
            }
        }
        else
        {
            LoadSceneAfterEffect();
        }
    }

    private void LoadSceneAfterEffect()
    {
        SceneManager.LoadScene("LandscapeScene");
    }

    /// <summary>
    /// Example: started 23 minutes ago with 6 points, 23 / 10 * 1 gives 2 points, and 6 + 2 is
    /// below 10, so 2 are added and the start moves to 3 minutes ago, keeping the leftover minutes.
    /// </summary>
    public void RegenerateEnergyPoints()
    {
        if (EnergyPoints < maxRegeneratingEnergyPoints)
        {
            // Parsed in the invariant culture that wrote it.
            DateTime time = Convert.ToDateTime(RegenerationTime, CultureInfo.InvariantCulture);
            // Whole minutes only; the fraction is cut off.
            int minuteDiff = (int)(DateTime.Now - time).TotalMinutes;
            if (minuteDiff >= regenerationTimePerEP)
            {
                int regeneratedPoints = (minuteDiff / regenerationTimePerEP) * regenerationRate;
                // If the gain would reach the cap, the count is set to exactly the cap and the
                // countdown ends.
                if (EnergyPoints + regeneratedPoints >= maxRegeneratingEnergyPoints)
                {
                    EnergyPoints = maxRegeneratingEnergyPoints;
                    RegenerationTime = string.Empty;
                    SetEnergyPoints();
                    ShowEPTimeBar(false);
                }
                else
                {
                    AddEnergyPoints(regeneratedPoints);
                    int restTime = minuteDiff % regenerationTimePerEP;
                    // Moving the start back by the leftover minutes keeps partial progress toward
                    // the next point.
                    time = DateTime.Now.AddMinutes(-restTime);
                    RegenerationTime = time.ToString(CultureInfo.InvariantCulture);
                }
            }

            if (!RegenerationTime.Equals(string.Empty))
            {
                TimeSpan timeSpan = DateTime.Now - time;
                // Shows the time left in the current period; with 3 minutes 15 seconds elapsed
                // this gives "MORE IN 06:44".
                remainingTimeForEP = string.Format("MORE IN {0:00}:{1:00}", (regenerationTimePerEP - 1 - timeSpan.Minutes), (59 - timeSpan.Seconds));
                moreEPInTimeText.text = remainingTimeForEP;
                energyPopupMoreEPInTimeText.text = remainingTimeForEP;
            }
            else
            {
                remainingTimeForEP = string.Empty;
                ShowEPTimeBar(false);
            }
        }
    }

    /// <summary>
    /// Toggles only the parent of moreEPInTimeText; the popup copy of the countdown is not hidden
    /// here.
    /// </summary>
    public void ShowEPTimeBar(bool isShowTime)
    {
        moreEPInTimeText.transform.parent.gameObject.SetActive(isShowTime);
    }

    /// <summary>
    /// Returns true when the shown value is above minEnergyPoints; otherwise it refreshes the texts
    /// and ad buttons, opens the energy popup and hides the plus button.
    /// </summary>
    public bool CheckEnergyPoints()
    {
        bool checkValue = false;
        int ep = EnergyPoints;
        if (MenuSystem.instance.CurrentStateID == StateID.PauseMenuState || MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState)
        {
            if (MissionMenuState.instance.anyItemUnlocked)
            {
                ep = EnergyPoints - MissionHandler.instance.GetCurrentMissionEnergyPoints(false);
            }
        }

        if (ep > minEnergyPoints)
        {
            checkValue = true;
        }
        else
        {
            SetEnergyPoints();
            SetVideoAdsButton();
            energyPopup.SetActive(true);
            plusButtonEnabled.SetActive(false);
            // Sets the analytics screen name for the menu where the points ran out.
            switch (Global.currentStateID.ToString())
            {
                case "LevelSelectionState":
                    Global.currentScreen = "locationselect";
                    break;
                case "PauseMenuState":
                    Global.currentScreen = "game_pause";
                    break;
                case "DeathMenuState":
                    Global.currentScreen = "game_over";
                    break;
            }
        }
        return checkValue;
    }

    /// <summary>
    /// Opens the energy popup from the plus button, closing the invite popup first if it is open.
    /// </summary>
    public void OnClickEnergyPlus()
    {
        SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
        plusButtonEnabled.SetActive(false);
        if (fbInviteFriendPopUp.activeSelf)
        {
            fbInviteFriendPopUp.SetActive(false);
        }
        // For game analytics
        switch (Global.currentStateID.ToString())
        {
            case "LevelSelectionState":
                Global.currentScreen = "locationselect";
                break;
            case "PauseMenuState":
                Global.currentScreen = "game_pause";
                break;
            case "DeathMenuState":
                Global.currentScreen = "game_over";
                break;
        }
        
        SetEnergyPoints();
        SetVideoAdsButton();
        energyPopup.SetActive(true);
    }

    /// <summary>
    /// Fills pack prices from column 1 and pack amounts from column 0 of Global.energyPackValue,
    /// row by row, so that table needs at least as many rows as each text array.
    /// </summary>
    public void SetEnergyPoints()
    {
        for (int i = 0; i < eneryPackPrice.Length; i++)
        {
            eneryPackPrice[i].text = Global.energyPackValue[i, 1];
        }
        // The shown value gets the same mission deduction used elsewhere before it is written to
        // the popup and the HUD.
        int ep = EnergyPoints;
        if (MenuSystem.instance.CurrentStateID == StateID.PauseMenuState || MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState)
        {
            if (MissionMenuState.instance.anyItemUnlocked)
            {
                ep = EnergyPoints - MissionHandler.instance.GetCurrentMissionEnergyPoints(false);
            }
        }
        energyPopupEP.text = ep.ToString();
        HUDEPText.text = ep.ToString();
        for (int i = 0; i < energyPackEnergyValues.Length; i++)
        {
            energyPackEnergyValues[i].text = "+" + Global.energyPackValue[i, 0];
        }
    }

    /// <summary>
    /// Ad availability is only asked for when online; otherwise the disabled button is shown.
    /// Exactly one of the two buttons stays active.
    /// </summary>
    public void SetVideoAdsButton()
    {
        bool isAdAvialable = false;
        if (MenuSystem.CheckInternetConnection())
        {
            isAdAvialable = AdManager.instance.IsVideoAdsAvailable();
        }

        watchAdsButtonActive.SetActive(isAdAvialable);
        watchAdsButtonDisabled.SetActive(!isAdAvialable);

        if (isAdAvialable)
        {
            energyPopupWatchAdText.text = "FREE";
        }
        else
        {
            energyPopupWatchAdText.text = "FREE";
        }
    }

    /// <summary>
    /// Each login bonus is labelled with its amount until its flag is set, after which the buttons'
    /// parent objects are hidden.
    /// </summary>
    public void SetEnergyPointForSocial()
    {
        if (!IsGooglePlayeLoginEPAdded)
        {
            levelScreenGooglePlayButtonEP.text = "+" + googlPlayLoginEP;
            deathMenuGooglePlayButtonEP.text = "+" + googlPlayLoginEP;
            settingScreenGooglePlayButtonEP.text = "+" + googlPlayLoginEP;
        }
        else
        {
            levelScreenGooglePlayButtonEP.transform.parent.gameObject.SetActive(false);
            deathMenuGooglePlayButtonEP.transform.parent.gameObject.SetActive(false);
            settingScreenGooglePlayButtonEP.transform.parent.gameObject.SetActive(false);
        }
        if (!IsFBLoginEPAdded)
        {
            levelScreenFBButtonEP.text = "+" + fbLoginEP;
            deathMenuFBButtonEP.text = "+" + fbLoginEP;
            settingScreenFBButtonEP.text = "+" + fbLoginEP;
        }
        else
        {
            levelScreenFBButtonEP.transform.parent.gameObject.SetActive(false);
            deathMenuFBButtonEP.transform.parent.gameObject.SetActive(false);
            settingScreenFBButtonEP.transform.parent.gameObject.SetActive(false);
        }

        // The invite reward is offered only while the energy system is enabled; otherwise the
        // button asks players to challenge friends.
        if (Global.isEnergyEnabled)
        {
            friendInviteButtonText.text = "INVITE AND FOR EACH FRIEND WHO JOINS EARN";
            levelScreenInviteFriendButtonEP.text = "+" + fbInviteEP;
            levelScreenInviteFriendButtonEP.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            friendInviteButtonText.text = "INVITE FRIENDS AND CHALLENGE THEM";
            levelScreenInviteFriendButtonEP.transform.parent.gameObject.SetActive(false);
        }

        levelScreenInviteFriendPopupEP.text = "+" + fbInviteEP;
        energyPopupWatchAdsFreeEP.text = "+" + watchAdsFreeLifeEP;
        energyPopupWatchAdsDisabledFreeEP.text = "+" + watchAdsFreeLifeEP;
    }

    /* Related to UI buttons */

    public void OnClickEnergyPopupClose()
    {
        // Closing the popup brings back the plus button that opening it hid.
        SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
        plusButtonEnabled.SetActive(true);
        energyPopup.SetActive(false);
    }

    public void OnClickWatchVideoAds()
    {
        // Only sets the analytics screen name and asks AdManager to show a video.
        SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
        // To watch video ads
        switch (Global.currentStateID.ToString())
        {
            case "LevelSelectionState":
                Global.currentScreen = "locationselect";
                break;
            case "PauseMenuState":
                Global.currentScreen = "game_pause";
                break;
            case "DeathMenuState":
                Global.currentScreen = "game_over";
                break;
        }
        AdManager.instance.DisplayVideoAd();
    }

    /* Related to Energy System animation */

    public void ShowRemoveEPEffect()
    {
        // The animation is skipped when no Animator is assigned.
        if (EPRemoveAnimation != null)
        {
            EPRemoveAnimation.SetTrigger("RemoveEP");
            // In the death menu the raw stored value is shown; elsewhere the mission deduction
            // applies whenever an item is unlocked, without the pause or level selection check
            // used by the other methods.
            if (Global.currentStateID == StateID.DeathMenuState)
            {
                HUDEPText.text = EnergyPoints.ToString();
            }
            else
            {
                int ep = EnergyPoints;
                if (MissionMenuState.instance.anyItemUnlocked)
                {
                    ep = EnergyPoints - MissionHandler.instance.GetCurrentMissionEnergyPoints(false);
                }
                HUDEPText.text = ep.ToString();
            }
        }
    }

    /* Energy System login success popup manage */

    public void OnClickLoginSuccessPopup()
    {
        // Activate energy add effect here
        SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
        // Disabling the claim button keeps a second tap from starting another animation.
        Global.isLoginSuccess = false;
        claimButton.enabled = false;
        // The plus button stays hidden while the settings popup is open.
        if (!MenuSystem.instance.GetComponent<LevelSelection>().settingPopup.activeSelf)
        {
            plusButtonEnabled.SetActive(true);
        }

        // Animates Global.loginEP points from the login screen position; the last heart clears
        // Global.loginEP.
        StartCoroutine(ShowAddEffect("Login", Global.loginEP));
    }

    /* Energy System local notification manage */

    public int SetEnergyFullNotificationTime()
    {
        // Gives the minutes until the cap is reached: 7 points with 4 minutes elapsed gives (10 -
        // 7) * 10 - 4 = 26. The stored start time must parse as a date, so call it only while a
        // countdown runs.
        int timeDiff = 0;
        DateTime time = Convert.ToDateTime(RegenerationTime, CultureInfo.InvariantCulture);
        int minuteDiff = (int)(DateTime.Now - time).TotalMinutes;
        timeDiff = ((maxRegeneratingEnergyPoints - EnergyPoints) * regenerationTimePerEP) - minuteDiff;
        return timeDiff;
    }

    /* Facebook and Google Play login success popup manage */

    public void SetLogInPopup(string loHUDText, string loInfo)
    {
        // Re-enables the claim button that OnClickLoginSuccessPopup disabled.
        claimButton.enabled = true;
        loginSuccessPopup.SetActive(true);
        loginSuccessPopupHUDText.text = loHUDText;
        loginSuccessPopupInfoText.text = loInfo;
        loginSuccessPopupEPText.text = "+" + Global.loginEP;
        // The HUD shows the value before the login reward, so the claim animation can count up to
        // the stored total.
        HUDEPText.text = string.Empty + (EnergyPoints - Global.loginEP);
        plusButtonEnabled.SetActive(false);
    }
}
