/*
 * Tracks which of 24 achievements the player has earned, keeps the flags in PlayerPrefs, and
 * reports them to Google Play Games and to a Flurry analytics event. Awake registers the first
 * instance, can swap in cheat unlock values, and loads the saved flags. Loading also moves an
 * older 19-element array, stored under one key, into one key per index. checkAchivement is the
 * unlock path: it marks, saves, reports and logs each achievement once. checkAllAchivements
 * reports every stored unlock again.
 */
using UnityEngine;

/// <summary>
/// The order of the Achivement members (Achivement.cs) is the index into achievementIds,
/// achievementUnlockCheatsValue and the switch in checkAchivement, so inserting or reordering a
/// member shifts all three. The 24 members map to indices 0 to 23.
/// </summary>
public class AchievementManager : MonoBehaviour {


	#region VARIABLE_DECLATRATIONS	
	/// <summary>
	/// Holds one value per achievement index; when the cheat flag is on, Awake points it at
	/// achievementUnlockCheatsValue, so both names then refer to the same array.
	/// </summary>
	public static int[] achievementUnlockValue;
	
	/// <summary>
	/// Has 24 entries, one for each index from 0 to 23; for example, index 5 holds 10 and index 18
	/// holds 50.
	/// </summary>
	int[] achievementUnlockCheatsValue = {1,2,3,4,5,10,20,30,3,5,10,20,5,10,15,10,20,10,50,5,1,1,10,5};
	
	/// <summary>
	/// Google Play achievement ids, read by achievement index; the count has to stay equal to
	/// MAX_ACHIVEMENTS_Updated, because the flag loops use the same index to read this array.
	/// </summary>
	string[] achievementIds = {"YOUR_ACHIEVEMENT_ID_01",
		"YOUR_ACHIEVEMENT_ID_02",
		"YOUR_ACHIEVEMENT_ID_03",
		"YOUR_ACHIEVEMENT_ID_04",
		"YOUR_ACHIEVEMENT_ID_05",
		"YOUR_ACHIEVEMENT_ID_06",
		
		
		"YOUR_ACHIEVEMENT_ID_07",
		"YOUR_ACHIEVEMENT_ID_08",
		"YOUR_ACHIEVEMENT_ID_09",
		"YOUR_ACHIEVEMENT_ID_10",
		"YOUR_ACHIEVEMENT_ID_11",
		"YOUR_ACHIEVEMENT_ID_12",
		"YOUR_ACHIEVEMENT_ID_13",
		"YOUR_ACHIEVEMENT_ID_14",
		"YOUR_ACHIEVEMENT_ID_15",
		"YOUR_ACHIEVEMENT_ID_16",
		"YOUR_ACHIEVEMENT_ID_17",
		"YOUR_ACHIEVEMENT_ID_18",
		"YOUR_ACHIEVEMENT_ID_19",
		"YOUR_ACHIEVEMENT_ID_20",
		"YOUR_ACHIEVEMENT_ID_21",
		"YOUR_ACHIEVEMENT_ID_22",
		"YOUR_ACHIEVEMENT_ID_23",
		"YOUR_ACHIEVEMENT_ID_24"};

	/// <summary>
	/// Size of the older flag array saved under the single "Achivements" key, which holds only the
	/// first 19 achievements.
	/// </summary>
	public const int MAX_ACHIVEMENTS = 19;
	public const int MAX_ACHIVEMENTS_Updated = 24;
	/// <summary>
	/// These flags are only read and written while the "Achivements" key exists; after the move,
	/// the per-index keys behind achivementCompletedUpdated hold the state.
	/// </summary>
	public static bool[] achivementCompleted = new bool[MAX_ACHIVEMENTS];
	public static bool[] achivementCompletedUpdated = new bool[MAX_ACHIVEMENTS_Updated];

	public string achievementText;	
	/// <summary>
	/// Set to the first AchievementManager that wakes; later instances still run but do not replace
	/// it.
	/// </summary>
	public static AchievementManager instance = null;
	#endregion VARIABLE_DECLATRATIONS
	
	#region UNITY_CALLBACKS
	void Awake () {
		if (instance == null) {
			instance = this;
		}
		
		// Runs before loadAchivements; because the field is static, the cheat values replace
		// achievementUnlockValue for every instance.
		if (Global.isAchievementCheatEnabled) {
			achievementUnlockValue = achievementUnlockCheatsValue;
		}
		loadAchivements ();
	}

	/// <summary>
	/// Copies the older flags onto the low indices of the new array, overwriting what
	/// loadAchivements just read there, then deletes the old key and saves. The key is deleted
	/// before saving because saveAchivements skips the older array once the key is gone, so the
	/// move happens only once.
	/// </summary>
	void SaveOldAchievement(){
		if (PlayerPrefs.HasKey("Achivements")) {
			for (int a = 0; a < achivementCompleted.Length; a++) {
								achivementCompletedUpdated [a] = achivementCompleted [a];
						}
			PlayerPrefs.DeleteKey ("Achivements");
			saveAchivements();
				}
	}
	void Start(){
		achievementText = string.Empty;
	}
	#endregion UNITY_CALLBACKS
	
	#region PLAYERPREF_CALLBACKS
	/// <summary>
	/// Order matters: the per-index keys are read first, each defaulting to false, and then
	/// SaveOldAchievement may overwrite the low indices with the older values.
	/// </summary>
	public void loadAchivements(){
		if(PlayerPrefs.HasKey("Achivements")){
			achivementCompleted = PlayerPrefsX.GetBoolArray("Achivements",false,MAX_ACHIVEMENTS);
		}
		for (int i = 0; i < MAX_ACHIVEMENTS_Updated; i++) {
						achivementCompletedUpdated [i] = PlayerPrefsX.GetBool ("achivementCompletedUpdated" + i,false);
				}
		SaveOldAchievement ();
	}
	
	/// <summary>
	/// Clears both arrays in memory; saveAchivements then writes false to all 24 per-index keys,
	/// and to the older key only if it still exists.
	/// </summary>
	public void ResetAchievements(){
		for(int i = 0 ; i< MAX_ACHIVEMENTS ; i++){	
			achivementCompleted[i] = false;		
		}
		for(int i = 0 ; i< MAX_ACHIVEMENTS_Updated ; i++){	
			achivementCompletedUpdated[i] = false;		
		}
		saveAchivements();
	}	
	
	public void setAchivementDisplay(int achivement){
		
	}
	
	/// <summary>
	/// Each call rewrites all 24 per-index keys and then flushes PlayerPrefs, so every unlock costs
	/// a full save.
	/// </summary>
	public void saveAchivements(){
		if (PlayerPrefs.HasKey ("Achivements")) {
			PlayerPrefsX.SetBoolArray ("Achivements", achivementCompleted);
		}
		for (int i = 0; i < MAX_ACHIVEMENTS_Updated; i++) {
			PlayerPrefsX.SetBool("achivementCompletedUpdated" + i,achivementCompletedUpdated[i]);		
		}
		PlayerPrefs.Save();
	}		
	
	/// <summary>
	/// Takes the raw index; a value outside 0 to 23 throws before anything is saved.
	/// </summary>
	public void AchivementDone(int achivement){		
		
		achivementCompletedUpdated [achivement] = true;
		saveAchivements ();		
	}
	
	/// <summary>
	/// Reloads from PlayerPrefs first so the in-memory flags match storage, then reports every
	/// completed id again, not only new ones.
	/// </summary>
	public void checkAllAchivements(){
		loadAchivements ();		
		
		for(int i = 0 ; i< MAX_ACHIVEMENTS_Updated ; i++){
			
			if(achivementCompletedUpdated[i]){
				GooglePlayServices._instance.ReportAchievement(achievementIds[i]);
			}
		}
	}
	
	
	#endregion PLAYERPREF_CALLBACKS
		
	
	/// <summary>
	/// Acts only once per achievement, because the flag check turns repeat calls into no-ops. For
	/// Achivement value 5, it stores and reports "YOUR_ACHIEVEMENT_ID_06" and sends the analytics
	/// code "ach06_score20".
	/// </summary>
	public void checkAchivement(Achivement achivement){
		if (!achivementCompletedUpdated [((int)achivement)]) {
						string code = string.Empty;
						Global.achievementId = achievementIds [((int)achivement)];
						// Marks and saves the unlock before reporting it, so the flag is already
						// stored if the report or the analytics call throws.
						AchivementDone ((int)achivement);			
						achievementText =   achievementIds [((int)achivement)];
						reportAchievement ();
			
			// Each case number plus one gives the number in its code; for example, case 0 gives
			// "ach01_survive1".
			switch ((int)achivement) {
			case 0:				
				code = "ach01_survive1";
				break;
			case 1:				
				code = "ach02_survive2";
				break;
			case 2:				
				code = "ach03_survive5";
				break;
			case 3:				
				code = "ach04_survive10";
				break;
			case 4:				
				code = "ach05_survive15";
				break;
			case 5:				
				code = "ach06_score20";
				break;
			case 6:				
				code = "ach07_score50";
				break;
			case 7:				
				code = "ach08_score100";
				break;
			case 8:				
				code = "ach09_beatHS10";
				break;
			case 9:				
				code = "ach10_die50";
				break;
			case 10:				
				code = "ach11_die250";
				break;
			case 11:				
				code = "ach12_die500";
				break;
			case 12:
				code = "ach13_deflect50";
				break;
			case 13:
				code = "ach14_deflect100";
				break;
			case 14:
				code = "ach15_deflect250";
				break;
			case 15:				
				code = "ach16_jump100";
				break;
			case 16:				
				code = "ach17_jump500";
				break;	
			case 17:				
				code = "ach18_kill100";
				break;
			case 18:				
				code = "ach19_kill1000";
				break;
			case 19:				
				code = "ach20_deflectFB5";
				break;
			case 20:				
				code = "ach21_slayD1";
				break;
			case 21:				
				code = "ach22_slaySRD5";
				break;
			case 22:				
				code = "ach23_cannon50";
				break;
			case 23:				
				code = "ach24_surviveSR50";
				break;		
				
			}
						// Param8.parameterPassed is set just before the event is sent, and the
						// code chosen by the switch fills the eighth argument.
						Param8.parameterPassed = "achievement_id";
						FlurryClass.SendGenericEvent (EventName.Progression_Achievement_Unlocked, Param1.UDID,
				                             Param2.SessionCount + "", Param3.LifeTimeSessionTime + "",
				                             Param4.CurrentSessionTime + "", Param5.TopScore + "",
				                             Param6.UnlockedTill + "", Param7.LocationNumber + "", code, Param9.EMPTY, Param10.EMPTY);
				}
	}
	
	/// <summary>
	/// Reads Global.achievementId, so checkAchivement has to set it before calling this.
	/// </summary>
	void reportAchievement(){
		GooglePlayServices._instance.ReportAchievement (Global.achievementId);
	}

}
