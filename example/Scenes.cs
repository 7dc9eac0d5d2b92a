// The game's two scenes, as the engine would load them from scene files: which scripts share an object, the
// names and tags the code switches on, the references between scripts and the array sizes the code indexes.
// Everything else (art, sounds, texts, popups) is left to the engine's blank placeholders: a public field
// still null when its script wakes gets one, and so does every null slot of an array of engine objects.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>The loading scene: the config loader, the permission receiver and what the scripts keep
	/// across scenes with DontDestroyOnLoad.</summary>
	public static void ParserScene ()
	{
		ServerDataHandler sdh = Add<ServerDataHandler> ("ServerDataHandler");
		sdh.gameObject.AddComponent<AudioSource> ();	// OnClickNoInternetPopup plays it
		sdh.loadingBarImage = Add<Image> ("ServerDataHandler.loadingBarImage");
		sdh.loadingBarImage.fillAmount = 0f;			// the bar fills from empty
		sdh.noInternetConnectionText = "No internet connection";	// the loading text under the no-internet popup
		Add<NukePermissionGranter> ("NukePermissionGranter");
		Add<AndroidNative> ("AndroidNative");
		Add<VmaxAdManager> ("VmaxAdManager");		// the ad plug-in calls back by this name
		Add<AdManager> ("AdManager");
	}

	/// <summary>The game: location map, fight, menus and every other script.</summary>
	public static void LandscapeScene ()
	{
		// ---- singletons the screens reach through .instance ----
		SoundManager sound = Add<SoundManager> ("SoundManager");
		sound.audioClips = new AudioClip[33];				// indexed by SoundState, 0..32
		EnergySystem energy = Add<EnergySystem> ("EnergySystem");
		energy.energyPackEnergyValues = new Text[3];			// the three energy packs
		energy.eneryPackPrice = new Text[3];
		NotificationManager notify = Add<NotificationManager> ("NotificationManager");
		notify.daysNotification = new DaysNotification[] {		// GetNotificationMessage: ids 0..5
			Day (1), Day (3), Day (7), Day (15), Day (30), Day (50) };
		notify.hoursNotification = new HoursNotification[0];
		notify.minutesNotification = new MinutesNotification[] {
			new MinutesNotification { notificationName = "energy_full", notificationTitle = "Castle defence", notificationMessage = "Your energy is full!" } };
		Add<AchievementManager> ("AchievementManager");
		Add<GooglePlayServices> ("GooglePlayServices");		// keeps itself; a reload's copy destroys itself
		Add<ZaprCall> ("ZaprCall");					// the Zapr plug-in calls back by this name
		Add<InAppPurchase> ("InAppPurchase");
		Add<GameDuration> ("GameDuration");
		Add<FixedRatio> ("FixedRatio");
		Add<BestScoreHandler> ("BestScoreHandler");
		Add<HeyzapManager> ("HeyzapManager");
		Add<iosGameCenter> ("iosGameCenter");
		InitPlugins initPlugins = Add<InitPlugins> ("InitPlugins");

		App42LeaderBoard board = Add<App42LeaderBoard> ("App42LeaderBoard");
		board.FbGlobalGameName = new string[] { "SpearFear", "CannonKaboom", "DragonBurp" };	// per location
		board.FbFriendsGameName = new string[] { "SpearFearFB", "CannonKaboomFB", "DragonBurpFB" };
		board.nameText = new Text[13];			// maxUser rows and the player's rows below them (slots 10..12); each row's texts sit under the row object
		board.scoreText = new Text[13];
		board.rankText = new Text[13];
		board.userHighLight = new GameObject[13];
		for (int i = 0; i < 13; i++) {
			GameObject row = Go ("App42LeaderBoard.row[" + i + "]", null, false);
			row.transform.localPosition = new Vector3 (0f, -100f * i, 0f);
			board.nameText [i] = Add<Text> ("App42LeaderBoard.nameText[" + i + "]", row);
			board.scoreText [i] = Add<Text> ("App42LeaderBoard.scoreText[" + i + "]", row);
			board.rankText [i] = Add<Text> ("App42LeaderBoard.rankText[" + i + "]", row);
			board.userHighLight [i] = Go ("App42LeaderBoard.userHighLight[" + i + "]", row, false);
		}

		FacebookManger fb = Add<FacebookManger> ("FacebookManger");
		fb.fbConnectBtn = new GameObject[3];		// level screen, settings, death menu
		fb.fbDisConnectBtn = new GameObject[3];

		DailyRewardSystem daily = Add<DailyRewardSystem> ("DailyRewardSystem");
		daily.dailyRewardPopUp = Go ("DailyRewardSystem.dailyRewardPopUp", null, false);	// the map's and main menu's back key close it
		daily.dailyRewardUI = new DailyRewardUI[7];		// days 1..7
		for (int i = 0; i < 7; i++)
			daily.dailyRewardUI [i] = new DailyRewardUI {
				bG_2 = Add<Image> ("DailyRewardSystem.bG_2[" + i + "]"),
				text_Claim = Add<Text> ("DailyRewardSystem.text_Claim[" + i + "]"),
				tick_Image = Go ("DailyRewardSystem.tick_Image[" + i + "]", null, false) };

		RateUs rate = Add<RateUs> ("RateUs");
		rate.GoldStars = new GameObject[5];
		rate.googlePlayURL = Global.GameURL;			// the store page 4 or 5 stars open

		// ---- the menu state machine: every state on one object, states[0] the main menu it starts from ----
		GameObject m = Go ("MenuSystem");
		MenuSystem menu = m.AddComponent<MenuSystem> ();
		MainMenuState mainMenu = m.AddComponent<MainMenuState> ();
		m.AddComponent<GeneralSharing> ();
		LevelSelection map = m.AddComponent<LevelSelection> ();
		InGameState inGame = m.AddComponent<InGameState> ();
		PauseMenuState pause = m.AddComponent<PauseMenuState> ();
		DeathMenuState death = m.AddComponent<DeathMenuState> ();
		MissionMenuState missions = m.AddComponent<MissionMenuState> ();
		missions.enabled = false;			// unticked in the scene, as the other states disable themselves: OnEnter enables it
		WatchVideoState watchVideo = m.AddComponent<WatchVideoState> ();
		menu.states = new System.Collections.Generic.List<MenuState> {
			mainMenu, map, inGame, pause, death, missions, watchVideo };
		Add<IAPButton> ("IAPButton");		// after MenuSystem: its Start reads Global.isAdFree, which MenuSystem.Start loads

		mainMenu.notify = notify;
		death.googlePlaySignInButtons = new GameObject[3];	// level screen, settings, death menu
		death.googlePlaySignOutButtons = new GameObject[3];
		death.friendRankText = new Text[3];			// the three friends around the player on the game-over screen
		death.friendNameText = new Text[3];
		death.friendScoreText = new Text[3];
		mainMenu.initPlugins = initPlugins;

		// The location map: location 0 is always open, 1 and 2 have a lock, a help button and unlocked art.
		map.notify = notify;
		map.dailyRewardPopUp = mainMenu.dailyRewardPopUp = daily.dailyRewardPopUp;
		map.levelScreen = Go ("MenuSystem.levelScreen", null, false);
		map.scoreTextGameObject = new GameObject[3];
		map.highScoreText = new Text[3];
		map.levelGlow = new GameObject[3];
		map.lockImageGameObject = new GameObject[2];
		map.unlockedLevelsSprite = new GameObject[2];
		map.levelHelpButtons = new GameObject[2];
		for (int i = 0; i < 3; i++) {
			map.scoreTextGameObject [i] = Go ("MenuSystem.scoreTextGameObject[" + i + "]", map.levelScreen);
			map.highScoreText [i] = Add<Text> ("MenuSystem.highScoreText[" + i + "]", map.scoreTextGameObject [i]);
			map.levelGlow [i] = Go ("MenuSystem.levelGlow[" + i + "]", map.levelScreen, false);
		}
		for (int i = 0; i < 2; i++) {
			map.lockImageGameObject [i] = Go ("MenuSystem.lockImageGameObject[" + i + "]", map.levelScreen);
			map.unlockedLevelsSprite [i] = Go ("MenuSystem.unlockedLevelsSprite[" + i + "]", map.levelScreen, false);
			map.levelHelpButtons [i] = Go ("MenuSystem.levelHelpButtons[" + i + "]", map.levelScreen, false);
		}
		map.onBoardingScreen = new GameObject[3];

		inGame.levelSelection = map;
		inGame.ingameBG = new GameObject[3];			// one background per location

		// Missions: 18 collectibles (6 per castle), a rank for every 3, the rank row's 3 icons.
		missions.missionCollectibles = new MissionCollectibles[18];
		for (int i = 0; i < 18; i++)
			missions.missionCollectibles [i] = new MissionCollectibles {
				collectible = Add<Image> ("MenuSystem.missionCollectibles[" + i + "]") };
		missions.playerRankDetail = new PlayerRank[6];		// entry r-1 describes rank r
		for (int i = 0; i < 6; i++)
			missions.playerRankDetail [i] = new PlayerRank {
				rankImage = Add<Image> ("MenuSystem.playerRankDetail[" + i + "]"), rankName = "Rank " + (i + 2) };
		missions.currentMissionText = new Text[6];
		missions.collectiblesImage = new Image[3];
		for (int i = 0; i < 3; i++) {
			missions.collectiblesImage [i] = Add<Image> ("MenuSystem.collectiblesImage[" + i + "]");
			missions.collectiblesImage [i].gameObject.AddComponent<Animator> ();
		}
		missions.fillGapColor = new Color[] { new Color (0f, 0f, 0f) };
		missions.missionEnergyPoints = Go ("MenuSystem.missionEnergyPoints", null, false).transform;
		Add<Text> ("MenuSystem.missionEnergyPoints.text", missions.missionEnergyPoints.gameObject);	// GetChild(0)

		MissionHandler missionHandler = Add<MissionHandler> ("MissionHandler");
		missionHandler.missionMenuState = missions;
		missionHandler.playerHead = new PlayerHead[] { new PlayerHead {
			crown = Add<SpriteRenderer> ("PlayerHead.crown"),
			leftFace = Add<SpriteRenderer> ("PlayerHead.leftFace"),
			rightFace = Add<SpriteRenderer> ("PlayerHead.rightFace") } };
		missionHandler.playerHeadSprites = new PlayerHeadSprites {	// indexed by rank 0..6
			crownSprite = new Sprite[7], leftFaceSprite = new Sprite[7], rightFaceSprite = new Sprite[7] };
		for (int r = 0; r < 7; r++) {					// the face art of each rank, told apart by name
			missionHandler.playerHeadSprites.crownSprite [r] = new Sprite { name = "crown" + r };
			missionHandler.playerHeadSprites.leftFaceSprite [r] = new Sprite { name = "leftFace" + r };
			missionHandler.playerHeadSprites.rightFaceSprite [r] = new Sprite { name = "rightFace" + r };
		}
		missionHandler.collectibleTexture = new Texture[18];
		missionHandler.collectibleParticle = Add<ParticleSystem> ("MissionHandler.collectibleParticle");
		missionHandler.collectibleParticle.gameObject.AddComponent<Renderer> ();

		// ---- the fight ----
		// Attacks: spears from the towers (0, 1), the chariot pair (2, 3), bombs (4, 5), the fireball (6).
		AIHandler ai = Add<AIHandler> ("AIHandler");
		ai.menusystem = menu;
		ai.aiObjects = new Transform[] {
			Attack ("TowerRightArrow", "TowerRightArrow"), Attack ("TowerLeftArrow", "TowerLeftArrow"),
			Attack ("ChariotRightArrow", "ChariotArrow"), Attack ("ChariotLeftArrow", "ChariotArrow"),
			Attack ("TowerRightBomb", "TowerRightBomb"), Attack ("TowerLeftBomb", "TowerLeftBomb"),
			Attack ("FireBall", "FireBall") };
		ai.aiObjectResetPos = new Vector2[7];
		ai.InGameButtons = new Button[4];			// left, right, jump, pause
		for (int i = 0; i < 4; i++) {
			ai.InGameButtons [i] = Add<Button> ("AIHandler.InGameButtons[" + i + "]");
			ai.InGameButtons [i].gameObject.AddComponent<RectTransform> ();
		}
		ai.handObject = new GameObject[3];			// tutorial hands
		ai.handAnimator = new Animator[3];
		for (int i = 0; i < 3; i++) {
			ai.handObject [i] = Go ("AIHandler.handObject[" + i + "]", null, false);
			ai.handAnimator [i] = ai.handObject [i].AddComponent<Animator> ();
		}
		ai.highScoreParticle = new ParticleSystem[2];
		ai.HighScoreText = Add<Text> ("AIHandler.HighScoreText").transform;
		ai.waveTextHead = Add<Text> ("AIHandler.waveTextHead");
		ai.waveTextHead.gameObject.AddComponent<Outline> ();
		ai.waveTextHead.gameObject.AddComponent<Shadow> ();
		ai.blastImpactBG2 = Go ("AIHandler.blastImpactBG2", null, false);
		ai.blastImpactBG2.AddComponent<SpriteRenderer> ();
		ai.blastImpactBG3 = Go ("AIHandler.blastImpactBG3", null, false);
		ai.blastImpactBG3.AddComponent<SpriteRenderer> ();
		ai.wave_end_text_Array_1 = new string[100];		// a third per location, from 0, 33 and 66
		ai.wave_end_text_Array_2 = new string[100];
		for (int i = 0; i < 100; i++) {
			ai.wave_end_text_Array_1 [i] = "WAVE CLEARED";
			ai.wave_end_text_Array_2 [i] = "Get ready for the next wave";
		}
		ai.Death_Msgs = new string[] { "YOU DIED" };

		// Who the projectiles hit: the player, the shields, the towers, the chariots and the dragon.
		GameObject fighter = Go ("Fighter", null, true, "Fighter");
		Animator playerAnimator = fighter.AddComponent<Animator> ();
		ai.playerAnimator = playerAnimator;
		ai.playerCollider = fighter.AddComponent<BoxCollider2D> ();
		ai.towerRightCollider = Add<BoxCollider2D> ("TowerRight", null, "TowerRight");
		ai.towerLeftCollider = Add<BoxCollider2D> ("TowerLeft", null, "TowerLeft");
		ai.R_Chariot = Add<Animator> ("ChariotRight", null, "Chariot Right");
		ai.R_Chariot.gameObject.AddComponent<BoxCollider2D> ();
		ai.L_Chariot = Add<Animator> ("ChariotLeft", null, "Chariot Left");
		ai.L_Chariot.gameObject.AddComponent<BoxCollider2D> ();
		ai.dragon = Go ("Dragon", null, false, "Dragon");	// shown when it comes
		ai.dragonAnimator = ai.dragon.AddComponent<Animator> ();
		ai.dragonCollider = ai.dragon.AddComponent<BoxCollider2D> ();

		InputHandler input = Add<InputHandler> ("InputHandler");
		input.menusystem = menu;
		input.playerAnimator = playerAnimator;
		input.player = fighter.transform;
		input.shields = Go ("Shields");
		input.leftShield = Add<BoxCollider2D> ("LeftShield", input.shields, "Shield_Block").gameObject;
		input.rightShield = Add<BoxCollider2D> ("RightShield", input.shields, "Shield_Block").gameObject;
		input.character = Go ("Character", null, true, "Character");
		input.rb2d = input.character.AddComponent<Rigidbody2D> ();
		input.jumpControllerGround = Add<SingleJumpController> ("SingleJumpController").gameObject;
		input.particle = Go ("ReviveParticle", null, false);	// shown on a revive, hidden by Disable_Particle_Effect
		input.particleAnimator = input.particle.AddComponent<Animator> ();

		// Animation-event receivers.
		Add<ThrowSpear> ("ThrowSpear");
		Add<EnableButton> ("EnableButton");
		Add<RestartGame_n_PlayDeathAnim> ("RestartGame_n_PlayDeathAnim").particle = input.particle;
		Add<Random_Idle_Anim_Manager> ("Random_Idle_Anim_Manager");
		Add<DisableButtonsInSplashScreen> ("DisableButtonsInSplashScreen");
	}

	// ---- helpers ----

	static GameObject Go (string name, GameObject parent = null, bool active = true, string tag = null)
	{
		GameObject go = Engine.NewObject (name, parent != null ? parent.transform : null);
		if (tag != null)
			go.tag = tag;
		if (!active)
			go.SetActive (false);
		return go;
	}

	static T Add<T> (string name, GameObject parent = null, string tag = null) where T : Component
	{
		return Go (name, parent, true, tag).AddComponent<T> ();
	}

	static Transform Attack (string name, string tag)
	{
		GameObject go = Go (name, null, true, tag);
		go.AddComponent<BoxCollider2D> ();
		go.AddComponent<AICollision> ();
		return go.transform;
	}

	static DaysNotification Day (int day)
	{
		return new DaysNotification { notificationName = "day" + day + "_nudge", notificationTitle = "Castle defence",
			notificationMessage = "Your castles need you!", day = day };
	}
}
