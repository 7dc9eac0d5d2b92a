/*
 * Holds the game's shared state as statics: plain fields for tuning values, session stats and
 * flags, plus properties that read or write PlayerPrefs on every access. Persisted ints come in
 * three strengths: plain, bit-shuffled with Shuffle, or stored twice (a shuffled int plus an AES
 * string) and checked against each other by getSecureInt. Arrays such as levelHighestScore,
 * localizedPriceValue, ftueEventCalled and levelsUnlocked are filled only by their Load methods
 * and written back only by their Save methods, so callers must load before reading them.
 */
using UnityEngine;
using Prime31;



public class Global : MonoBehaviour {

//CLASSIC STATIC VALUE

	//FOR PUBLISH

	public static int deathCounterShowAd=0;
	public static int interstitialShowOnAttemptNumber=3;
	public static int videoAdWatchedCounter = 0;
	public static int incentiveVideoCap=5;
	public static int percentToCheckHighScore=80;



	public static bool isLoginSuccess=false;

	public static int loginEP=0;

	public static StateID currentStateID;
	public static int maxEnemy;
	public static string notifyDay;

	//CHEAT
	public static bool isCheatEnabled = false;
	public static bool isAchievementCheatEnabled = false;

	public static bool newLevelUnlocked =  false;

	public static bool isMenuButtonsClickable = false;
	/// <summary>
	/// Three levels, matching the three leaderBoardIDs, the three levelHighestScore slots and the
	/// three cases in the best-score switches; changing it alone leaves those out of step.
	/// </summary>
	public static int maxLevel = 3;
	public static string[] leaderBoardIDs = new string[]{"LEADERBOARD_ID_1","LEADERBOARD_ID_2","LEADERBOARD_ID_3"};
	public static bool postScoreToLeaderboard = true;
	public static string flurryID = "YOUR_FLURRY_API_KEY";
	public static bool dontCheckStateOnInterrupt = false;
	public static bool skipInterstitial_IfReviveVideoWatched = false;
	public static bool videoAdWatched = false;
	public static bool gameLaunched = true;
	public static string ShareText = string.Empty;
	public static bool showAppRater = false;
	public static bool isGamePaused = false;
	public static int levelID = 0;
	public static int dragonKilledCounter = 0;
	public static string url = "https://play.google.com/store/apps/developer?id=Solvalor+Studios";
	public static string GameURL = "https://play.google.com/store/apps/details?id=com.solvalorstudios.oma";
	public static int waveCounterForAchievement = 0;


	public static PlayerState currentAnimState;

	//SESSION STATS
	public static float lifeTimeSession;
	public static string currentScreen ;
	public static string sourceScreen ;
	public static string buttonClicked;
	public static string networkType ;
	public static int fpsCounter  ;
	public static int totalFPS;
	/// <summary>
	/// minFPS starts at 100 and maxFPS at 0, so a first GameDuration window of 60 sets both to 60.
	/// </summary>
	public static int minFPS = 100;
	public static int maxFPS = 0;
	public static bool  isRevived ;
	public static int currentScore;
	public static int totalCoin ;
	public static string achievementId;
	public static int currentCoin;
	public static string gameName ;
	public  static bool isAdFree;
	public static bool isPurchasedLevel2 ;
	public static bool isPurchasedLevel3;
	public static int interstitialShowOnAttemptNumberSlot1=6;
	public static int interstitialShowOnAttemptNumberSlot2=4;
	public static int interstitialShowOnAttemptNumberSlot3=3;
	public static int attemptValueForSlot1 = 31;
	public static int attemptValueForSlot2 = 61;

	public static string bucketID = "C";
	public static int ratingPopUpTimeInterval = 30;

	public static int highScoreDifference = 15;
	public static int friendScoreDifference = 15;
	public static int missionScoreDifference = 10;
	public static int minimumScoreForReviveMenu = 0;

	public static bool isGamePlayState;

	public static int Respawn_From_Death_Anim_ID;

	public static bool beatenHighScoreThisGame=false;

	#region ShufflingCode

	/// <summary>
	/// Stored bit-shuffled; a missing key or any stored value not above zero reads back as 0.
	/// </summary>
	public static int deathCounterForInterstitialSlot
	{
		set{
			PlayerPrefs.SetInt("deathCounterForInterstitialSlot",Shuffle(value));
		}
		get{
			if(PlayerPrefs.GetInt("deathCounterForInterstitialSlot",0) <= 0 ) return 0;
			return Unshuffle(PlayerPrefs.GetInt("deathCounterForInterstitialSlot",0));
		}
	}

	public static string fbname
	{
		set{
			PlayerPrefs.SetString("fbname",value);
		}
		get{
			return PlayerPrefs.GetString("fbname");

		}
	}

	public static string fbUserId
	{
		set{
			PlayerPrefs.SetString("fbUserId",value);
		}
		get{
			return PlayerPrefs.GetString("fbUserId");

		}
	}
	public static string fbAcessToken
	{
		set{
			PlayerPrefs.SetString("fbAcessToken",value);
		}
		get{
			return PlayerPrefs.GetString("fbAcessToken");

		}
	}

	/// <summary>
	/// Only level IDs 0 to 2 are stored; other IDs are ignored. int.Parse throws on a non-numeric
	/// or out-of-range score string.
	/// </summary>
	public static void saveBestScoreFromApp42(int levelID,string score)
	{
		switch(levelID)
		{
		case 0:
			SFEARA42 = int.Parse(score);
			break;
		case 1:
			CBOOMA42 = int.Parse(score);
			break;
		case 2:
			DBRUPA42 = int.Parse(score);
			break;
		}

	}

	/// <summary>
	/// Returns the stored value as text, or "0" for an ID outside 0 to 2.
	/// </summary>
	public static string getBestScoreFromApp42(int levelID)
	{
		string temp = string.Empty;
		switch(levelID)
		{
		case 0:
			temp = string.Empty + SFEARA42;
			break;
		case 1:
			temp = string.Empty + CBOOMA42;
			break;
		case 2:
			temp =string.Empty +  DBRUPA42;
			break;
		}
		if(temp == string.Empty)
			temp = "0";

		return temp;
	}

	/// <summary>
	/// Writes 0 for every level through saveBestScoreFromApp42, then refreshes the best-score
	/// display, which needs MenuSystem.instance to exist with a LevelSelection component.
	/// </summary>
	public static void ResetApp42BestScore()
	{

		for (int i = 0; i < maxLevel; i++) {
			saveBestScoreFromApp42(i,"0");
		}
		MenuSystem.instance.GetComponent<LevelSelection> ().ShowLevelBestScore ();
	}


	/// <summary>
	/// PlayerPrefsX bool flags. The second argument is the value used when the key is absent, so
	/// the tutorial, sound and first-launch flags start true and the others start false.
	/// </summary>
	public static bool isEnergyEnabled
	{
		get
		{
			return PlayerPrefsX.GetBool("isEnergyEnabled",false);
		}
		set
		{
			PlayerPrefsX.SetBool("isEnergyEnabled",value);
		}
	}

	public static bool isGameCenterLogin
	{
		get
		{
			return PlayerPrefsX.GetBool("isGameCenterLogin",false);
		}
		set
		{
			PlayerPrefsX.SetBool("isGameCenterLogin",value);
		}
	}

	public static bool isTutorial
	{
		get
		{
			return PlayerPrefsX.GetBool("isTutorial",true);
		}
		set
		{
			PlayerPrefsX.SetBool("isTutorial",value);
		}
	}
	public static bool isTutorialForBomb
	{
		get
		{
			return PlayerPrefsX.GetBool("isTutorialForBomb",true);
		}
		set
		{
			PlayerPrefsX.SetBool("isTutorialForBomb",value);
		}
	}
	public static bool isTutorialForDragon
	{
		get
		{
			return PlayerPrefsX.GetBool("isTutorialForDragon",true);
		}
		set
		{
			PlayerPrefsX.SetBool("isTutorialForDragon",value);
		}
	}

	/// <summary>
	/// Plain PlayerPrefs counters, neither shuffled nor encrypted, defaulting to 0.
	/// </summary>
	public static int deathCounter
	{
		get
		{
			return PlayerPrefs.GetInt("deathCounter",0);
		}
		set
		{
			PlayerPrefs.SetInt("deathCounter",value);
		}
	}

	public static bool isGameFirstLaunchAfterUpdate
	{
		get
		{
			return PlayerPrefsX.GetBool("isGameFirstLaunchAfterUpdate",true);
		}
		set
		{
			PlayerPrefsX.SetBool("isGameFirstLaunchAfterUpdate",value);
		}
	}

	public static int beatHighScoreCounter
	{
		get
		{
			return PlayerPrefs.GetInt("beatHighScoreCounter",0);
		}
		set
		{
			PlayerPrefs.SetInt("beatHighScoreCounter",value);
		}
	}

	public static int deflectCounter
	{
		get
		{
			return PlayerPrefs.GetInt("deflectCounter",0);
		}
		set
		{
			PlayerPrefs.SetInt("deflectCounter",value);
		}
	}

	public static int bombDeflectCounter
	{
		get
		{
			return PlayerPrefs.GetInt("bombDeflectCounter",0);
		}
		set
		{
			PlayerPrefs.SetInt("bombDeflectCounter",value);
		}
	}

	public static int fireballDeflectCounter
	{
		get
		{
			return PlayerPrefs.GetInt("fireballDeflectCounter",0);
		}
		set
		{
			PlayerPrefs.SetInt("fireballDeflectCounter",value);
		}
	}

	public static int jumpOverCounter
	{
		get
		{
			return PlayerPrefs.GetInt("jumpOverCounter",0);
		}
		set
		{
			PlayerPrefs.SetInt("jumpOverCounter",value);
		}
	}



	public static int waveCounter
	{
		get
		{
			return PlayerPrefs.GetInt("waveCounter",0);
		}
		set
		{
			PlayerPrefs.SetInt("waveCounter",value);
		}
	}

	public static int loadCounter
	{
		get
		{
			return PlayerPrefs.GetInt("loadCounter",0);
		}
		set
		{
			PlayerPrefs.SetInt("loadCounter",value);
		}
	}

	public static bool sound
	{
		get
		{
			return PlayerPrefsX.GetBool("sound",true);
		}
		set
		{
			PlayerPrefsX.SetBool("sound",value);
		}
	}


	public static bool isDeathInDragonBurp {
		get {
			return PlayerPrefsX.GetBool("isDeathInDragonBurp",false);
		}
		set {
			PlayerPrefsX.SetBool("isDeathInDragonBurp",value);
		}
	}
	#endregion


	/// <summary>
	/// Writes the three purchase flags as AES strings and the respawn ID; it does not call
	/// PlayerPrefs.Save.
	/// </summary>
	public static void SaveGamePlayerPrefs()
	{
		PlayerPrefs.SetString("isAdFree",AESEncryption.EncryptBool(Global.isAdFree));
		PlayerPrefs.SetString("isPurchasedLevel2",AESEncryption.EncryptBool(Global.isPurchasedLevel2));
		PlayerPrefs.SetString("isPurchasedLevel3",AESEncryption.EncryptBool(Global.isPurchasedLevel3));

		if(PlayerPrefs.HasKey("highestScore"))
		{
			// The legacy "highestScore" key is dropped on save, after LoadGamePlayerPrefs has
			// moved it into SOLVALORST.
			PlayerPrefs.DeleteKey("highestScore");
		}
		SaveRespawnFromDeathPrefs();
	}

	public static void saveGamePlayState()
	{
	}

	/// <summary>
	/// Order matters. The legacy highestScore is moved into SOLVALORST first, and only then does
	/// the first-launch step copy SOLVALORST into level 0's slot and save the array through
	/// SaveLevelHighScore. That way an old high score survives as level 0's record. Clearing the
	/// flag afterwards makes that step run once.
	/// </summary>
	public static void LoadGamePlayerPrefs()
	{
		isAdFree = AESEncryption.DecryptBool(PlayerPrefs.GetString("isAdFree"));
		isPurchasedLevel2 = AESEncryption.DecryptBool(PlayerPrefs.GetString("isPurchasedLevel2"));
		isPurchasedLevel3 = AESEncryption.DecryptBool(PlayerPrefs.GetString("isPurchasedLevel3"));

		if(PlayerPrefs.HasKey("highestScore"))
		{
			SOLVALORST = AESEncryption.DecryptInt(PlayerPrefs.GetString("highestScore"));
			PlayerPrefs.DeleteKey("highestScore");
		}

		LoadRespawnFromDeathPrefs ();

		if(Global.isGameFirstLaunchAfterUpdate)
		{
			Global.levelHighestScore[0] = Global.SOLVALORST;
			Global.SaveLevelHighScore();
			Global.isGameFirstLaunchAfterUpdate = false;
		}
	}


	/// <summary>
	/// In-memory per-level bests; indices 0, 1 and 2 map to SFEAR, CBOOM and DBRUP in both
	/// LoadLevelHighScore and SaveLevelHighScore.
	/// </summary>
	public static int[] levelHighestScore = new int[3];


	/// <summary>
	/// Each read goes through getSecureInt, so a level whose two stored copies disagree loads as 0.
	/// </summary>
	public static void LoadLevelHighScore()
	{
		for(int i=0;i< Global.levelHighestScore.Length;i++)
		{
			switch(i)
			{
			case 0:
				Global.levelHighestScore[0] = Global.SFEAR;
				break;
			case 1:
				Global.levelHighestScore[1] = Global.CBOOM;
				break;
			case 2:
				Global.levelHighestScore[2] = Global.DBRUP;
				break;
			}

		}
	}

	/// <summary>
	/// Each assignment writes both the shuffled int and the AES copy for that level.
	/// </summary>
	public static void SaveLevelHighScore()
	{

		for(int i=0;i< Global.levelHighestScore.Length;i++)
		{
			switch(i)
			{
			case 0:
				Global.SFEAR = Global.levelHighestScore[0];
				break;
			case 1:
				Global.CBOOM = Global.levelHighestScore[1];
				break;
			case 2:
				Global.DBRUP = Global.levelHighestScore[2];
				break;
			}

		}

	}


	/// <summary>
	/// localizedPriceValue is loaded with no fallback. For energyPackValue only column 1, the
	/// price, is persisted; column 0 keeps its built-in amount, and a missing price falls back to
	/// energyDefaultPackValues at the same index.
	/// </summary>
	public static string[] localizedPriceValue = new string[3];
	static string[] energyDefaultPackValues = new string[]{"$ 0.99","$ 2.99","$ 4.99"};
	public static string[,] energyPackValue = new string[3,2]{{"10","$ 0.99"},{"35","$ 2.99"},{"60","$ 4.99"}};

	public static void LoadIapPrices()
	{
		for (int i = 0; i < localizedPriceValue.Length; i ++) {
			localizedPriceValue [i] = PlayerPrefs.GetString ("localizedPriceValue"+i);
		}

		for (int i = 0; i < energyPackValue.GetLength (0); i ++) {
			energyPackValue [i,1] = PlayerPrefs.GetString ("energyPackValue"+i,energyDefaultPackValues[i]);
		}
	}

	public static void SaveIapPrices()
	{
		for (int i = 0; i < localizedPriceValue.Length; i ++) {
			PlayerPrefs.SetString ("localizedPriceValue"+i,localizedPriceValue [i]);
		}

		for (int i = 0; i < energyPackValue.GetLength (0); i ++) {
			PlayerPrefs.SetString ("energyPackValue"+i,energyPackValue [i,1]);
		}

		// Unlike most setters here, the price and first-time-event savers flush with
		// PlayerPrefs.Save.
		PlayerPrefs.Save();
	}


	/// <summary>
	/// 29 one-shot flags stored under the keys "ftueEventCalled0" to "ftueEventCalled28".
	/// </summary>
	public static bool[] ftueEventCalled = new bool[29];

	public static void LoadFlurryFirstTimeEvents()
	{
		for (int i = 0; i < ftueEventCalled.Length; i ++) {
			ftueEventCalled [i] = PlayerPrefsX.GetBool("ftueEventCalled"+i);
		}
	}

	public static void SaveFlurryFirstTimeEvents()
	{
		for (int i = 0; i < ftueEventCalled.Length; i ++) {
			PlayerPrefsX.SetBool ("ftueEventCalled"+i,ftueEventCalled [i]);
		}
		PlayerPrefs.Save();
	}


	/// <summary>
	/// Two entries, stored as AES strings under "UnlockedLevels0" and "UnlockedLevels1"; the loops
	/// below use the literal 2, not the array length.
	/// </summary>
	public static bool[] levelsUnlocked = new bool[2]; 


	public static void LoadUnlockedLevels()
	{
		for (int i = 0; i < 2; i ++) {
			levelsUnlocked [i]= AESEncryption.DecryptBool(PlayerPrefs.GetString("UnlockedLevels"+i));
		}
	}
	
	public static void SaveUnlockedLevels()
	{
		for (int i = 0; i < 2; i ++) {
			PlayerPrefs.SetString("UnlockedLevels"+i,AESEncryption.EncryptBool(levelsUnlocked[i]));
		}
	}

	public static void SaveRespawnFromDeathPrefs()
	{
		PlayerPrefs.SetString("RespawnFromDeathAnimId",AESEncryption.EncryptInt (Respawn_From_Death_Anim_ID));
	}

	public static void LoadRespawnFromDeathPrefs()
	{
		Respawn_From_Death_Anim_ID = AESEncryption.DecryptInt (PlayerPrefs.GetString("RespawnFromDeathAnimId"));
	}

	public static int totalScoreCounter
	{
		set{
			PlayerPrefs.SetInt("totalScoreCounter",value);
		}
		get{
			return PlayerPrefs.GetInt("totalScoreCounter");
		}
	}



	/// <summary>
	/// Reversible bit scramble. Each step x ^ t ^ (t &lt;&lt; k) swaps the bit groups selected by
	/// the mask with the groups k bits above them, and the final XOR flips alternating bits.
	/// Unshuffle undoes this by XORing first and then running the same swaps in reverse order.
	/// Example: Shuffle(0) stays 0 through every swap and returns 0x55555555, and
	/// Unshuffle(0x55555555) XORs it back to 0.
	/// </summary>
	public static int Shuffle(int x)
	{
		int t = ((x >> 8) ^ x) & 0x0000ff00;
		x = x ^ t ^ (t << 8);
		t = ((x >> 4) ^ x) & 0x00f000f0;
		x = x ^ t ^ (t << 4);
		t = ((x >> 2) ^ x) & 0x0c0c0c0c;
		x = x ^ t ^ (t << 2);
		t = ((x >> 1) ^ x) & 0x22222222;
		x = x ^ t ^ (t << 1);
		x = x ^ 0x55555555;
		return x;
	}
	public static int Unshuffle(int x)
	{
		x = x ^ 0x55555555;
		int t = ((x >> 1) ^ x) & 0x22222222;
		x = x ^ t ^ (t << 1);
		t = ((x >> 2) ^ x) & 0x0c0c0c0c;
		x = x ^ t ^ (t << 2);
		t = ((x >> 4) ^ x) & 0x00f000f0;
		x = x ^ t ^ (t << 4);
		t = ((x >> 8) ^ x) & 0x0000ff00;
		x = x ^ t ^ (t << 8);
		return x;
	}


	/// <summary>
	/// Returns defaulValue when the shuffled int is missing or not above it, creating the AES copy
	/// if that is absent. Otherwise both copies must decode to the same number: a missing AES copy
	/// is first created from the shuffled value, and any mismatch returns the default. Editing only
	/// one of the two keys therefore resets the value.
	/// </summary>
	public static int getSecureInt(string playerPrefsNameShuffle ,string playerPrefsEncryption,int defaulValue)
	{
		if(PlayerPrefs.GetInt(playerPrefsNameShuffle,defaulValue) <= defaulValue)
		{
			if(!PlayerPrefs.HasKey(playerPrefsEncryption))
			{
				PlayerPrefs.SetString(playerPrefsEncryption,AESEncryption.EncryptInt (defaulValue));
			}
			return defaulValue;
		}
		else
		{
			int tempUnshuffeled = Unshuffle(PlayerPrefs.GetInt(playerPrefsNameShuffle,defaulValue));
			if(!PlayerPrefs.HasKey(playerPrefsEncryption))
			{
				PlayerPrefs.SetString(playerPrefsEncryption , AESEncryption.EncryptInt (tempUnshuffeled));
			}
			int Temp = AESEncryption.DecryptInt (PlayerPrefs.GetString(playerPrefsEncryption));
			if(Temp == tempUnshuffeled)
			{
				return tempUnshuffeled;
			}
			else
			{
				return defaulValue;
			}
		}
	}

	/// <summary>
	/// The setter always writes both copies, so getSecureInt sees them agree.
	/// </summary>
	public static int SFEAR
	{
		set{
			PlayerPrefs.SetInt("SFEAR",Shuffle(value));
			PlayerPrefs.SetString("SFEAR_E" , AESEncryption.EncryptInt (value));
		}
		get{
			return getSecureInt("SFEAR","SFEAR_E",0);	
		}
	}
	public static int CBOOM
	{
		set{
			PlayerPrefs.SetInt("CBOOM",Shuffle(value));
			PlayerPrefs.SetString("CBOOM_E" , AESEncryption.EncryptInt (value));
		}
		get{
			return getSecureInt("CBOOM","CBOOM_E",0);
		}
	}

	public static int DBRUP
	{
		set{
			PlayerPrefs.SetInt("DBRUP",Shuffle(value));
			PlayerPrefs.SetString("DBRUP_E" , AESEncryption.EncryptInt (value));
		}
		get{
			return getSecureInt("DBRUP","DBRUP_E",0);
		}
	}
	public static int SOLVALORST
	{
		set{
			PlayerPrefs.SetInt("SOLVALORST",Shuffle(value));
			PlayerPrefs.SetString("SOLVALORST_E" , AESEncryption.EncryptInt (value));
		}
		get{
			return getSecureInt("SOLVALORST","SOLVALORST_E",0);
		}
	}

	//App42 best score
	public static int SFEARA42
	{
		set {
			PlayerPrefs.SetInt("SFEARA42",Shuffle(value));
			PlayerPrefs.SetString("SFEARA42_E" , AESEncryption.EncryptInt (value));
		}
		get{
			return getSecureInt("SFEARA42","SFEARA42_E",0);	
		}
	}
	public static int CBOOMA42
	{
		set{
			PlayerPrefs.SetInt("CBOOMA42",Shuffle(value));
			PlayerPrefs.SetString("CBOOMA42_E" , AESEncryption.EncryptInt (value));
		}
		get{
			return getSecureInt("CBOOMA42","CBOOMA42_E",0);
		}
	}

	public static int DBRUPA42
	{
		set{
			PlayerPrefs.SetInt("DBRUPA42",Shuffle(value));
			PlayerPrefs.SetString("DBRUPA42_E" , AESEncryption.EncryptInt (value));
		}
		get{
			return getSecureInt("DBRUPA42","DBRUPA42_E",0);
		}
	}
	/// <summary>
	/// Same shuffled storage and zero rule as deathCounterForInterstitialSlot.
	/// </summary>
	public static int SessionCount
	{
		set{
			PlayerPrefs.SetInt("SessionCount",Shuffle(value));
		}
		get{
			if(PlayerPrefs.GetInt("SessionCount",0) <= 0 ) return 0;
			return Unshuffle(PlayerPrefs.GetInt("SessionCount",0));
		}
	}

	/// <summary>
	/// GameDuration increments this once per elapsed second, so each tick costs a PlayerPrefs read
	/// and write.
	/// </summary>
	public static int SessionDuration
	{
		set{
			PlayerPrefs.SetInt("SessionDuration",Shuffle(value));
		}
		get{
			if(PlayerPrefs.GetInt("SessionDuration",0) <= 0 ) return 0;
			return Unshuffle(PlayerPrefs.GetInt("SessionDuration",0));
		}
	}

	public static int GameDurationForRatingPitch
	{
		set{
			PlayerPrefs.SetInt("GameDurationForRatingPitch",Shuffle(value));
		}
		get{
			if(PlayerPrefs.GetInt("GameDurationForRatingPitch",0) <= 0 ) return 0;
			return Unshuffle(PlayerPrefs.GetInt("GameDurationForRatingPitch",0));
		}
	}

	/// <summary>
	/// Stored as a plain float, not shuffled.
	/// </summary>
	public static float SessionDurationForFlurry
	{
		set{
			PlayerPrefs.SetFloat("SessionDurationForFlurry",value);
		}
		get{
			return PlayerPrefs.GetFloat("SessionDurationForFlurry",0);
		}
	}

	public static int fbFriendInviteCount
	{
		set{
			PlayerPrefs.SetInt("fbFriendInviteCount",value);
		}
		get{
			return PlayerPrefs.GetInt("fbFriendInviteCount",0);
		}
	}
}
