/*
 * Runs the rank and mission screen as one state of the menu state machine: OnEnter shows the menu
 * and fills the collectible grid from MissionHandler's per-castle mission counters, and OnExit
 * hides it and restores the level's camera colour. The same instance also fills mission cards for
 * the level-select map, the in-game start pop-up and the pause pop-up through
 * ShowInGameMissionPopup, which CheckForMissionAvailable gates. Missions form one sequence: the
 * SpearFear missions, then CannonKaboom, then DragonBurp. The sum of the three current counters is
 * therefore the index of the next mission in missionCollectibles and missionText. currentRun,
 * anyItemUnlocked and PauseMenuState.pauseMissionIndex carry the mission started in a run over to
 * the pause view.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionMenuState : MenuState {

	/// <summary>
	/// Set in Awake; other code reaches this menu through it, and OnClickStatisticsCloseButton uses
	/// it too.
	/// </summary>
	public static MissionMenuState instance;

	public GameObject missionMenu;
	public GameObject missionMenuBG;
	public Transform missionCollectibleGrid;
	public Transform missionEnergyPoints;

	public Text inGameCurrentMissionPopupEnergyPoints;
	public Text playerRankName;
	public Text playerRankNumber;

    /// <summary>
    /// One entry per mission across all three castles, in sequence order; each supplies an image
    /// and its locked, current and unlocked sprites, indexed by the summed counters.
    /// </summary>
    public MissionCollectibles[] missionCollectibles;
    /// <summary>
    /// Entry r-1 describes rank r, so index PlayerRank-1 gives the rank the player currently holds.
    /// </summary>
    public PlayerRank[] playerRankDetail;
    /// <summary>
    /// One text per row of three missions; index tempCounter / 3 picks a mission's row, so mission
    /// 4 lands in row 1.
    /// </summary>
    public Text[] currentMissionText;
    public string setCompleteText;
    /// <summary>
    /// Captured in Awake from the editor layout; HighlightCurrentMission offsets from it, so it
    /// must be read before the grid is ever scrolled.
    /// </summary>
    Vector3 gridResetPosition;

    /// <summary>
    /// Set by the item view of SetUnlockMissionFlag; the pause branch of ShowInGameMissionPopup
    /// reads it to show the finished mission with a tick.
    /// </summary>
    public bool anyItemUnlocked;

	/// <summary>
	/// Indexed by 0 in OnEnter and by Global.levelID in OnExit, so it needs at least one entry per
	/// level ID.
	/// </summary>
	public Color[] fillGapColor;
	public Camera fillGapCamera;
	public Transform missionProgressPopup;
	public Transform castel_1;
	public Transform castel_2;
	public Transform castel_3;
	public Image levelScreenMissionImage;
	public Text levelScreenMissionText;
	public Text rankName;
	public Text missionCompleteCounter;
	public Image[] collectiblesImage;
	public Text collectibleHudText;
	public Text collectibleText;
	public Image collectibleImage;
	public GameObject currentMissionPopup;
	public GameObject gameStartFightButton;
	public Image inGameMissionImage;
	public GameObject tickCompleted;
	public Text inGameMissionText;
	public GameObject statisticsScreen;
	public Transform statisticsGrid;
	public Text totalKillsAllCastel;
	public Text totalSpearFearCastleKills;
	public Text totalCannonKaboomCastelKills;
	public Text totalDragonBurpCastelKills;
	public Text totalSpearMenKillsAllCastel;
	public Text totalCannoneerKillsAllCastel;
	public Text totalDragonKillsAllCastel;
	public Text highestDragonKillsInSingleRun;
	public Text totalArrowDodgeAllCastel;
	public Text totalGameplayTimeAllCastel;
	public Text highestWaveReachedAllCastel;
	public Text playerCurrentRank;
	public Text totalRevive;
	public Text totalDeathAllCastel;
    public Text collectiblePopupEP;
    public Text levelScreenMissionProgressEP;
    public Text playerRankTextInGame;
    public Text playerRankTextDeathMenu;

    /// <summary>
    /// Set true when the in-game start pop-up shows a mission; lets the pause pop-up open even when
    /// the rank check there fails.
    /// </summary>
    bool currentRun;

	// Use this for initialization
	void Awake () {
		instance = this;
		stateID = StateID.MissionMenuState;
        gridResetPosition = missionCollectibleGrid.localPosition;
	}

	/// <summary>
	/// Writes "n/max" to both rank texts, where n = PlayerRank + 1 and max is 3, 5 or 7 for level
	/// IDs 0, 1 and 2, with n clamped to max. Example: level 1 with PlayerRank 5 gives 6 &gt; 5, so
	/// "5/5"; PlayerRank 2 gives "3/5". Any other level ID leaves both texts unchanged.
	/// </summary>
	public void SetPlayerRankText()
	{
		switch (Global.levelID)
		{
		case 0 :
            
			if (MissionHandler.instance.PlayerRank + 1 > 3)
			{
				playerRankTextInGame.text = "3/3";
				playerRankTextDeathMenu.text = "3/3";
			}
			else
			{
				// Evaluates left to right: the integer addition runs first and the string
				// concatenation second, so PlayerRank 1 gives 1 + 1 + "/3" = "2/3".
				playerRankTextInGame.text =  MissionHandler.instance.PlayerRank + 1 + "/3";
				playerRankTextDeathMenu.text =  MissionHandler.instance.PlayerRank + 1 + "/3";
			}
			break;
		case 1 :
            if (MissionHandler.instance.PlayerRank + 1 > 5)
            {
            	playerRankTextInGame.text = "5/5";
				playerRankTextDeathMenu.text = "5/5";
            }
            else
            {
				playerRankTextInGame.text =  MissionHandler.instance.PlayerRank + 1 + "/5";
				playerRankTextDeathMenu.text =  MissionHandler.instance.PlayerRank + 1 + "/5";
            }
			break;
		case 2 :
			if (MissionHandler.instance.PlayerRank + 1 > 7)
			{
				playerRankTextInGame.text = "7/7";
				playerRankTextDeathMenu.text = "7/7";
			}
			else
			{
				playerRankTextInGame.text =  MissionHandler.instance.PlayerRank + 1 + "/7";
				playerRankTextDeathMenu.text =  MissionHandler.instance.PlayerRank + 1 + "/7";
			}
			break;
		}
	}

	public override void OnEnter ()
	{
		base.enabled = true;
		fillGapCamera.backgroundColor = fillGapColor[0];
		missionMenu.SetActive (true);
		missionMenuBG.SetActive(true);
        // SetMissionData runs before HighlightCurrentMission so the grid is filled before it is
        // scrolled to the current rank.
        SetMissionData();
        HighlightCurrentMission();

        // Paired with the false call in OnExit under the same backID test, so the interrupt is
        // released when leaving back to the death menu.
        if (backID == StateID.DeathMenuState)
            SoundManager.instance.DeathSoundInterrupt(true);
	}

    /// <summary>
    /// Scrolls the grid up 135 units for each rank past the first, for ranks 2 through 6; every
    /// other rank snaps back to the reset position. Example: PlayerRank 3 gives y = reset.y + 270.
    /// </summary>
    void HighlightCurrentMission()
    {
        if (MissionHandler.instance.PlayerRank > 1 && MissionHandler.instance.PlayerRank <= 6)
        {
            missionCollectibleGrid.localPosition = new Vector3(gridResetPosition.x, gridResetPosition.y + 135 * (MissionHandler.instance.PlayerRank - 1), gridResetPosition.z);
        }
        else
        {
            missionCollectibleGrid.localPosition = gridResetPosition;
        }
    }

	public override void OnExit ()
	{
		base.enabled = false;
		// Restores the camera fill colour of the active level; entry 0, used by this menu, is also
		// level 0's colour.
		fillGapCamera.backgroundColor = fillGapColor[Global.levelID];
		missionMenu.SetActive (false);
		missionMenuBG.SetActive(false);

        if (backID == StateID.DeathMenuState)
            SoundManager.instance.DeathSoundInterrupt(false);
	}

	public override void OnBack ()
	{
	}

	/// <summary>
	/// Records the analytics screen names in Global, choosing them by whether the level selection
	/// map is the current state (any other caller is treated as the game-over screen), then plays
	/// the click and enters this state.
	/// </summary>
	public void OnClickMissionButton ()
	{
        if (MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState)
        {
            Global.sourceScreen = "locationscreen";
            Global.currentScreen = "rank_screen";
            Global.buttonClicked = "worldmap_rank_screen";
        }
        else
        {
            Global.sourceScreen = "game_over";
            Global.currentScreen = "rank_screen";
            Global.buttonClicked = "gameover_rank_screen";
        }

        SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		MenuSystem.instance.changeState (StateID.MissionMenuState, false);
	}

	public void OnClickBackButton ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		// Returns to the state held in backID, the same ID OnEnter and OnExit test for the death
		// menu.
		MenuSystem.instance.changeState (backID, false);
	}

	void Update ()
	{
		// The Escape key acts as the back button; the return stops anything else in this frame's
		// Update.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnClickBackButton();
			return;
		}
	}

    /// <summary>
    /// Clears the single-run values and then marks each finished mission as unlocked, castle by
    /// castle. One running tempCounter makes the three loops fill a single continuous stretch of
    /// missionCollectibles. Example: counters 3, 2 and 0 unlock indices 0 to 4 and leave
    /// tempCounter at 5.
    /// </summary>
    void SetMissionData()
    {
        MissionHandler.instance.ResetSingleRunVariables();
        
        int tempCounter = 0;

        for (int i = 1; i <= MissionHandler.instance.SpearFearCurrentMisssion; i++)
        {
            missionCollectibles[tempCounter].collectible.sprite = missionCollectibles[tempCounter].collectibleUnlockedSprite;
            tempCounter++;
        }

        for (int i = 1; i <= MissionHandler.instance.CannonKaboomCurrentMisssion; i++)
        {
            missionCollectibles[tempCounter].collectible.sprite = missionCollectibles[tempCounter].collectibleUnlockedSprite;
            tempCounter++;
        }

        for (int i = 1; i <= MissionHandler.instance.DragonBurpCurrentMisssion; i++)
        {
            missionCollectibles[tempCounter].collectible.sprite = missionCollectibles[tempCounter].collectibleUnlockedSprite;
            tempCounter++;
        }

        // While missions remain, index tempCounter is the current one; it gets the current sprite,
        // the energy badge and its row's text. Example: tempCounter 5 writes row 5 / 3 = 1.
        if (tempCounter < MissionHandler.SpearFear.Length + MissionHandler.CannonKaboom.Length + MissionHandler.DragonBurp.Length)
        {
            missionCollectibles[tempCounter].collectible.sprite = missionCollectibles[tempCounter].collectibleCurrentSprite;

            MissionHandler.instance.InitMissionTextArray();

            if (Global.isEnergyEnabled)
            {
                // Setting Transform.parent keeps the world position, so the old local position is
                // saved and restored to place the badge at the same offset on its new collectible.
                Vector3 tempPosition = missionEnergyPoints.localPosition;
                missionEnergyPoints.parent = missionCollectibles[tempCounter].collectible.transform;
                missionEnergyPoints.localPosition = tempPosition;
                missionEnergyPoints.GetChild(0).GetComponent<Text>().text = "+" + MissionHandler.instance.GetCurrentMissionEnergyPoints(true);
                missionEnergyPoints.gameObject.SetActive(true);
            }

            currentMissionText[tempCounter / 3].text = MissionHandler.instance.missionText[tempCounter, 0];
        }
        else
        {
            // With every mission finished there is no current collectible, so the badge is hidden.
            missionEnergyPoints.gameObject.SetActive(false);
        }

        // Rows 0 to PlayerRank-1 show setCompleteText and the sprite of the rank they earned. This
        // runs after the current-mission text, so it decides what those rows finally show.
        for (int i = 0; i < MissionHandler.instance.PlayerRank; i++)
        {
            currentMissionText[i].text = setCompleteText;
            playerRankDetail[i].rankImage.sprite = playerRankDetail[i].rankSprite;
        }

        // The name comes from entry PlayerRank-1, while the number shown is PlayerRank + 1; with
        // PlayerRank 0 neither text is touched.
        if (MissionHandler.instance.PlayerRank > 0)
        {
            playerRankName.text = playerRankDetail[MissionHandler.instance.PlayerRank - 1].rankName.ToUpper();
            playerRankNumber.text = (MissionHandler.instance.PlayerRank + 1).ToString();
        }

        MissionHandler.instance.SetPlayerFace();
    }

    /// <summary>
    /// Fills the unlock pop-up. The item view (from the fight) grants the finished mission's energy
    /// points and sets anyItemUnlocked so the pause pop-up can show the finished mission; the rank-up
    /// view (from the map, after the item was claimed) grants nothing more.
    /// </summary>
    public void SetUnlockMissionFlag(bool isRankUpgrade)
    {
    	// The false form is also what the pause pop-up shows as the finished mission's reward; the
    	// true form is used wherever the upcoming mission is shown.
    	int tempEP = MissionHandler.instance.GetCurrentMissionEnergyPoints(false);

		if (isRankUpgrade)
    	{
			collectibleHudText.text = "RANK UP";
			// Needs PlayerRank of at least 1, the rank just reached.
			collectibleText.text = playerRankDetail[MissionHandler.instance.PlayerRank - 1].rankName.ToUpper();
			collectibleImage.sprite = playerRankDetail[MissionHandler.instance.PlayerRank - 1].rankSprite;
			// The energy badge is hidden because a rank-up grants no points here.
			collectiblePopupEP.transform.parent.gameObject.SetActive(false);
			collectibleText.enabled = true;

            FlurryClass.SendGenericEvent(EventName.Progression_Rank_Unlocked, Param1.UDID, Param2.SessionCount.ToString(), Param3.LifeTimeSessionTime.ToString(), Param4.CurrentSessionTime.ToString(), Param5.TopScore.ToString(), Param6.UnlockedTill.ToString(), Param7.LocationNumber.ToString(), Param8.RankID, Param9.EMPTY, Param10.EMPTY);
		}
		else
		{
			// The points are added once per call, so a second call for the same mission adds them
			// again.
			EnergySystem.instance.EnergyPoints += tempEP;
			anyItemUnlocked = true;
			collectibleHudText.text = "NEW ITEM FOUND";
			collectibleText.text = "REWARD";
			collectiblePopupEP.text = "+" + tempEP;
			// The sum minus one is the mission just finished, because the counters already count
			// it. Example: counters 3, 1 and 0 give index 3, the first CannonKaboom mission.
			collectibleImage.sprite = missionCollectibles[MissionHandler.instance.SpearFearCurrentMisssion + MissionHandler.instance.CannonKaboomCurrentMisssion + MissionHandler.instance.DragonBurpCurrentMisssion - 1].collectibleUnlockedSprite;

            FlurryClass.SendGenericEvent(EventName.Progression_Newitem_Found, Param1.UDID, Param2.SessionCount.ToString(), Param3.LifeTimeSessionTime.ToString(), Param4.CurrentSessionTime.ToString(), Param5.TopScore.ToString(), Param6.UnlockedTill.ToString(), Param7.LocationNumber.ToString(), Param8.RankID, Param9.ItemID, Param10.EMPTY);

            // With energy off, both the badge and the "REWARD" label are hidden.
            if (Global.isEnergyEnabled)
            {
                collectiblePopupEP.transform.parent.gameObject.SetActive(true);
                collectibleText.enabled = true;
            }
            else
            {
                collectiblePopupEP.transform.parent.gameObject.SetActive(false);
                collectibleText.enabled = false;  
            }
		}
    }

	/// <summary>
	/// Hides the map pop-up and then places it by pairs of ranks: ranks 0 and 1 stay at the current
	/// spot, ranks 2 and 3 go inside castel_2, and ranks 4 and 5 go inside castel_3. Each pair then
	/// fills the card for level 0, 1 or 2. Ranks above 5 leave the pop-up hidden, and the card
	/// reappears only if ShowInGameMissionPopup does not return early.
	/// </summary>
	public void SetLevelScreenMissionProgress()
	{
		missionProgressPopup.gameObject.SetActive(false);
		Vector3 tempPos = Vector3.zero;
		switch (MissionHandler.instance.PlayerRank)
		{
		case 0 :
		case 1 :
		{
			ShowInGameMissionPopup(StateID.LevelSelectionState, 0);
		}
		break;
		case 2 :
		case 3 :
			// z is copied from the current local position while x and y are overwritten; the
			// parent is set before the local position, so the offset is measured inside the
			// castle.
			tempPos = missionProgressPopup.localPosition;
			tempPos.x = -25;
			tempPos.y = 115;
			missionProgressPopup.parent = castel_2;
			missionProgressPopup.localPosition = tempPos;

			ShowInGameMissionPopup(StateID.LevelSelectionState, 1);
			break;
		case 4 :
		case 5 :
		{
			tempPos = missionProgressPopup.localPosition;
			tempPos.x = -25;
			tempPos.y = 165;
			missionProgressPopup.parent = castel_3;
			missionProgressPopup.localPosition = tempPos;

			ShowInGameMissionPopup(StateID.LevelSelectionState, 2);
		}
			break;
		}
	}

	/// <summary>
	/// Fills the three collectible icons of the current rank row. Counts of 3 or more drop by 3
	/// so the counter reads per row.
	/// </summary>
	void SetSpearFearMissionProgress()
	{
		missionProgressPopup.gameObject.SetActive(true);
		int tempIndex = MissionHandler.instance.SpearFearCurrentMisssion;
		if (tempIndex >= 3)
			tempIndex -= 3;

		missionCompleteCounter.text = tempIndex + "/3";
		for (int i = MissionHandler.instance.PlayerRank * 3; i < (MissionHandler.instance.PlayerRank + 1) * 3; i++)
		{
			if (i == MissionHandler.instance.SpearFearCurrentMisssion)
			{
				collectiblesImage[i % 3].sprite = missionCollectibles[i].collectibleCurrentSprite;
				collectiblesImage[i % 3].GetComponent<Animator>().enabled = true;
			}
			else if (i < MissionHandler.instance.SpearFearCurrentMisssion)
			{
				collectiblesImage[i % 3].sprite = missionCollectibles[i].collectibleUnlockedSprite;
			}
			else
			{
				collectiblesImage[i % 3].sprite = missionCollectibles[i].collectibleLockedSprite;
			}
		}
	}

	void SetCannonKaboomMissionProgress()
	{
		Vector3 tempPos = missionProgressPopup.localPosition;
		tempPos.y = 110;
		missionProgressPopup.parent = castel_2;
		missionProgressPopup.localPosition = tempPos;

		int tempIndex = MissionHandler.instance.CannonKaboomCurrentMisssion;
		if (tempIndex >= 3)
			tempIndex -= 3;

		missionCompleteCounter.text = tempIndex + "/3";
		missionProgressPopup.gameObject.SetActive(true);
		for (int i = MissionHandler.instance.PlayerRank * 3; i < (MissionHandler.instance.PlayerRank + 1) * 3; i++)
		{
			if (i == MissionHandler.instance.CannonKaboomCurrentMisssion + MissionHandler.instance.SpearFearCurrentMisssion)
			{
				collectiblesImage[i % 3].sprite = missionCollectibles[i].collectibleCurrentSprite;
				collectiblesImage[i % 3].GetComponent<Animator>().enabled = true;
			}
			else if (i < MissionHandler.instance.SpearFearCurrentMisssion + MissionHandler.instance.CannonKaboomCurrentMisssion)
			{
				collectiblesImage[i % 3].sprite = missionCollectibles[i].collectibleUnlockedSprite;
			}
			else
			{
				collectiblesImage[i % 3].sprite = missionCollectibles[i].collectibleLockedSprite;
			}
		}
	}

	void SetDragonBurpMissionProgress()
	{
		Vector3 tempPos = missionProgressPopup.localPosition;
		tempPos.y = 162;
		missionProgressPopup.parent = castel_3;
		missionProgressPopup.localPosition = tempPos;

		int tempIndex = MissionHandler.instance.DragonBurpCurrentMisssion;
		if (tempIndex >= 3)
			tempIndex -= 3;

		missionCompleteCounter.text = tempIndex + "/3";
		missionProgressPopup.gameObject.SetActive(true);
		for (int i = MissionHandler.instance.PlayerRank * 3; i < (MissionHandler.instance.PlayerRank + 1) * 3; i++)
		{
			if (i == MissionHandler.instance.DragonBurpCurrentMisssion + MissionHandler.instance.SpearFearCurrentMisssion + MissionHandler.instance.CannonKaboomCurrentMisssion)
			{
				collectiblesImage[i % 3].sprite = missionCollectibles[i].collectibleCurrentSprite;
				collectiblesImage[i % 3].GetComponent<Animator>().enabled = true;
			}
			else if (i < MissionHandler.instance.DragonBurpCurrentMisssion + MissionHandler.instance.SpearFearCurrentMisssion + MissionHandler.instance.CannonKaboomCurrentMisssion)
			{
				collectiblesImage[i % 3].sprite = missionCollectibles[i].collectibleUnlockedSprite;
			}
			else
			{
				collectiblesImage[i % 3].sprite = missionCollectibles[i].collectibleLockedSprite;
			}
		}
	}

	/// <summary>
	/// Fills one mission card for one of three callers, chosen by loStateID. loLevelID is passed to
	/// CheckForMissionAvailable, where -1 means the current level.
	/// </summary>
	public void ShowInGameMissionPopup(StateID loStateID, int loLevelID)
	{
        // Returns early only when the level has no mission and none was stored for this run
        // (pauseMissionIndex -1); a stored mission keeps the card working after the sequence runs
        // out.
        if (!CheckForMissionAvailable(loLevelID) && PauseMenuState.pauseMissionIndex == -1)
            return;

		// Index of the next mission in the combined sequence.
		int tempIndex = MissionHandler.instance.SpearFearCurrentMisssion + MissionHandler.instance.CannonKaboomCurrentMisssion + MissionHandler.instance.DragonBurpCurrentMisssion;
		// After the very last mission there is no next one; the mission stored at run start is
		// the card shown.
		if (tempIndex == MissionHandler.instance.missionText.GetLength(0))
			tempIndex = PauseMenuState.pauseMissionIndex;
		// Column 0 of a missionText row is the text shown and column 1 its type label; only the
		// exact label "SINGLE RUN" sets the flag.
		MissionHandler.instance.isSingleRunMission = MissionHandler.instance.missionText[tempIndex, 1].Equals("SINGLE RUN") ? true : false;
		
		MissionHandler.instance.InitMissionTextArray();
		inGameMissionImage.sprite = missionCollectibles[tempIndex].collectibleCurrentSprite;
        inGameMissionText.text = MissionHandler.instance.missionText[tempIndex, 0];
        inGameCurrentMissionPopupEnergyPoints.text = "+" + MissionHandler.instance.GetCurrentMissionEnergyPoints(true);
        // The energy badge on the in-game card follows Global.isEnergyEnabled.
        if (Global.isEnergyEnabled)
            inGameCurrentMissionPopupEnergyPoints.transform.parent.gameObject.SetActive(true);
        else
            inGameCurrentMissionPopupEnergyPoints.transform.parent.gameObject.SetActive(false);

		bool isMissionPresent = false;

		switch (loStateID)
		{
		// A mission counts as present while PlayerRank is below the castle's cap of 2, 4 or 6 for
		// level IDs 0, 1 and 2. Example: level 1 with PlayerRank 4 gives false, but the card still
		// opens if a mission was started this run.
		case StateID.PauseMenuState:

            isMissionPresent = false;
			switch (Global.levelID)
			{
				case 0 :
					if (MissionHandler.instance.PlayerRank < 2)
			        {
			        	isMissionPresent = true;
			        }
					break;
				case 1 :
					if (MissionHandler.instance.PlayerRank < 4)
			        {
			        	isMissionPresent = true;
			        }
					break;
				case 2 :
					if (MissionHandler.instance.PlayerRank < 6)
			        {
			        	isMissionPresent = true;
			        }
					break;
			}
	        if (isMissionPresent || currentRun)
	        {	
                currentMissionPopup.gameObject.SetActive(true);
            }

	        // Replaces the upcoming card with the mission stored at run start, showing its
	        // unlocked sprite, reward and tick. The HUD shows EnergyPoints minus that reward, the
	        // total before SetUnlockMissionFlag added it: 120 points after a 20 reward shows 100.
	        if (anyItemUnlocked)
	        {
                inGameMissionImage.sprite = missionCollectibles[PauseMenuState.pauseMissionIndex].collectibleUnlockedSprite;
                inGameMissionText.text = MissionHandler.instance.missionText[PauseMenuState.pauseMissionIndex, 0];
                inGameCurrentMissionPopupEnergyPoints.text = "+" + MissionHandler.instance.GetCurrentMissionEnergyPoints(false);
                EnergySystem.instance.HUDEPText.text = string.Empty + (EnergySystem.instance.EnergyPoints - MissionHandler.instance.GetCurrentMissionEnergyPoints(false));
                tickCompleted.SetActive(true);
	        }
            break;
		// Uses the same rank caps as the pause branch. When the check passes it records tempIndex
		// in pauseMissionIndex and sets currentRun, which the pause branch later reads, and sends
		// the mission-start event.
		case StateID.InGameMenuState :
			isMissionPresent = false;
			switch (Global.levelID)
			{
				case 0 :
					if (MissionHandler.instance.PlayerRank < 2)
			        {
			        	isMissionPresent = true;
			        }
					break;
				case 1 :
					if (MissionHandler.instance.PlayerRank < 4)
			        {
			        	isMissionPresent = true;
			        }
					break;
				case 2 :
					if (MissionHandler.instance.PlayerRank < 6)
			        {
			        	isMissionPresent = true;
			        }
					break;
			}
	        if (isMissionPresent)
	        {
	        	currentRun = true;
                PauseMenuState.pauseMissionIndex = tempIndex;
	            currentMissionPopup.gameObject.SetActive(true);

                FlurryClass.SendGenericEvent(EventName.Progression_Mission_Start, Param1.UDID, Param2.SessionCount.ToString(), Param3.LifeTimeSessionTime.ToString(), Param4.CurrentSessionTime.ToString(), Param5.TopScore.ToString(), Param6.UnlockedTill.ToString(), Param7.LocationNumber.ToString(), Param8.MissionID, Param9.EMPTY, Param10.EMPTY);
            }
			break;
		// The map card shows the upcoming mission's current sprite and text. missionProgressPopup
		// is shown again here after SetLevelScreenMissionProgress hid it.
		case StateID.LevelSelectionState :
			levelScreenMissionImage.sprite = missionCollectibles[tempIndex].collectibleCurrentSprite;
	        levelScreenMissionText.text = MissionHandler.instance.missionText[tempIndex, 0];

            if (Global.isEnergyEnabled)
            {
                levelScreenMissionProgressEP.transform.parent.gameObject.SetActive(true);
                levelScreenMissionProgressEP.text = "+" + MissionHandler.instance.GetCurrentMissionEnergyPoints(true);
            }
            else
            {
                levelScreenMissionProgressEP.transform.parent.gameObject.SetActive(false);
            }

	        missionProgressPopup.gameObject.SetActive(true);
			break;
		}

	}

	/// <summary>
	/// A level has a mission when the summed counter falls in that castle's slice of the sequence:
	/// [0, SF), [SF, SF+CK) or [SF+CK, SF+CK+DB), where SF, CK and DB are the array lengths.
	/// Example: with six missions per castle, a sum of 7 is available only for level 1. Unknown
	/// level IDs return false.
	/// </summary>
	public bool CheckForMissionAvailable(int loLevelID)
	{
		bool isMissionAvailable = false;
        int currentCollectiblesUnlocked = MissionHandler.instance.SpearFearCurrentMisssion + MissionHandler.instance.CannonKaboomCurrentMisssion + MissionHandler.instance.DragonBurpCurrentMisssion;
        // These two are the cumulative end indices of the second and third castles' slices, not
        // unlock counts.
        int Castle2CollectiblesUnlocked = MissionHandler.CannonKaboom.Length + MissionHandler.SpearFear.Length;
        int Castle3CollectiblesUnlocked = MissionHandler.DragonBurp.Length + MissionHandler.CannonKaboom.Length + MissionHandler.SpearFear.Length;
        if (loLevelID == -1)
            loLevelID = Global.levelID;

        switch (loLevelID)
        {
            case 0:
                {
                    if (currentCollectiblesUnlocked < MissionHandler.SpearFear.Length)
                    {
                        isMissionAvailable = true;
                    }
                }
                break;
            case 1:
                {
                    if (currentCollectiblesUnlocked >= MissionHandler.SpearFear.Length && currentCollectiblesUnlocked < Castle2CollectiblesUnlocked)
                    {
                        isMissionAvailable = true;
                    }
                }
                break;
            case 2:
                {
                    if (currentCollectiblesUnlocked >= Castle2CollectiblesUnlocked && currentCollectiblesUnlocked < Castle3CollectiblesUnlocked)
                    {
                        isMissionAvailable = true;
                    }
                }
                break;
        }

        return isMissionAvailable;
	}

	public void SetPlayerStatistics()
	{
		totalKillsAllCastel.text = MissionHandler.instance.TotalKillsAllCastel.ToString();
		totalSpearFearCastleKills.text = MissionHandler.instance.TotalSpearFearCastleKills.ToString();
		totalCannonKaboomCastelKills.text = MissionHandler.instance.TotalCannonKaboomCastelKills.ToString();
		totalDragonBurpCastelKills.text = MissionHandler.instance.TotalDragonBurpCastelKills.ToString();
		totalSpearMenKillsAllCastel.text = MissionHandler.instance.TotalSpearMenKillsAllCastel.ToString();
		totalCannoneerKillsAllCastel.text = MissionHandler.instance.TotalCannoneerKillsAllCastel.ToString();
		totalDragonKillsAllCastel.text = MissionHandler.instance.TotalDragonKillsAllCastel.ToString();
		highestDragonKillsInSingleRun.text = MissionHandler.instance.HighestDragonKillsInSingleRun.ToString();
		totalArrowDodgeAllCastel.text = MissionHandler.instance.TotalArrowDodgeAllCastel.ToString();
		// Whole hours are shown, so totals of a day or more keep their days. Example: 90000
		// seconds shows "25:00:00".
		System.TimeSpan t = System.TimeSpan.FromSeconds( MissionHandler.instance.TotalGameplayTimeAllCastel );
		totalGameplayTimeAllCastel.text = string.Format("{0:00}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);
		highestWaveReachedAllCastel.text = MissionHandler.instance.HighestWaveReachedAllCastel.ToString();
		// Rank 0 has no playerRankDetail entry and is shown as "INITIATE"; any other rank reads
		// entry PlayerRank-1.
		playerCurrentRank.text =  MissionHandler.instance.PlayerRank == 0 ? "INITIATE" : playerRankDetail[MissionHandler.instance.PlayerRank - 1].rankName.ToUpper();
		totalRevive.text = MissionHandler.instance.TotalRevive.ToString();
		// Deaths come from Global.deathCounter, while every other figure comes from
		// MissionHandler.
		totalDeathAllCastel.text = Global.deathCounter.ToString();
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		// Scrolls the statistics grid back to its top position each time the screen opens.
		statisticsGrid.localPosition = new Vector3(0,-208,0);
		statisticsScreen.SetActive(true);
	}

	public void OnClickStatisticsCloseButton ()
	{
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		// Hides the statistics screen through the static instance and leaves the mission menu
		// itself open.
		instance.statisticsScreen.SetActive(false);
	}
}
