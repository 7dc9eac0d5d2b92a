/*
 * Tracks mission progress for three castles, chosen by Global.levelID 0, 1 and 2, each with a
 * chain of six missions whose targets live in the static SpearFear, CannonKaboom and DragonBurp
 * arrays. Each gameplay event enters through CheckMission with an aiNumber code: SetStatistics
 * first updates lifetime counters, then the castle's dispatcher picks the Check method for the
 * current mission index. That method advances its counter and mirrors it into MissionValue; when
 * the target is reached it marks the completed flag, advances the index, raises the rank or sets
 * the unlock flag, and saves the encrypted flags. Most counters are properties that read and write
 * PlayerPrefs on every access, while single-run counters are plain fields cleared by
 * ResetSingleRunVariables.
 */
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

using System;
using UnityEngine;

public class MissionHandler : MonoBehaviour
{
    /// <summary>
    /// aiNumber code for a survived wave: SetStatistics and CheckSurviveMission count a wave only
    /// on this value, while the kill counters in CheckTotalAllMission and CheckSingleRunAllMission
    /// skip it.
    /// </summary>
    const int NotAvailable = -1;

	/// <summary>
	/// Set in Awake, so it refers to whichever MissionHandler woke last.
	/// </summary>
	public static MissionHandler instance;
	/// <summary>
	/// When true, Awake replaces every mission target with its cheatValues before the mission text
	/// is built.
	/// </summary>
	public bool isCheat;
	/// <summary>
	/// SetPlayerFace gives each entry's crown and face renderers the sprite at index PlayerRank.
	/// </summary>
	public PlayerHead[] playerHead;
	public PlayerHeadSprites playerHeadSprites;
	public ParticleSystem collectibleParticle;
	/// <summary>
	/// ShowInGameCollectibles indexes this by the total number of completed missions minus one.
	/// </summary>
	public Texture[] collectibleTexture;
	public string[] rankName;

    /// <summary>
    /// Each get or set goes straight to PlayerPrefs under a key equal to the property name,
    /// defaulting to 0, so the value survives restarts; CheckTotalSpearManMission counts aiNumber 0
    /// and 1 here and resets it to 0 on completion.
    /// </summary>
    public int TotalSpearMan
    {
        get
        {
            return PlayerPrefs.GetInt("TotalSpearMan", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TotalSpearMan", value);
        }
    }

    /// <summary>
    /// Counts aiNumber 3 and 4 for the total-cannoneer mission and returns to 0 when that mission
    /// completes.
    /// </summary>
    public int TotalCannonier
    {
        get
        {
            return PlayerPrefs.GetInt("TotalCannonier", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TotalCannonier", value);
        }
    }

    /// <summary>
    /// Counts aiNumber 5 for the total-dragon mission and returns to 0 when that mission completes.
    /// </summary>
    public int TotalDragon
    {
        get
        {
            return PlayerPrefs.GetInt("TotalDragon", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TotalDragon", value);
        }
    }

    /// <summary>
    /// Running count for the "defeat N enemies" missions of type ALL; aiNumber 2 adds 2 and every
    /// other non-wave event adds 1, and completing such a mission resets it to 0, so the next ALL
    /// mission starts again from zero.
    /// </summary>
    public int TotalAll
    {
        get
        {
            return PlayerPrefs.GetInt("TotalAll", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TotalAll", value);
        }
    }

    /// <summary>
    /// Progress of the mission being checked, overwritten by every Check method and zeroed on
    /// completion; SetMissionTextForRevive reads it and treats 0 as no progress.
    /// </summary>
    public int MissionValue
    {
        get
        {
            return PlayerPrefs.GetInt("MissionValue", 0);
        }
        set
        {
            PlayerPrefs.SetInt("MissionValue", value);
        }
    }

	/// <summary>
	/// Rebuilds each castle's state from the loaded flags: the current index becomes the count of
	/// true flags, and the flags are rewritten so exactly the first that-many are true. Example:
	/// T,F,T,F,F,F gives count 2, index 2 and flags T,T,F,F,F,F.
	/// </summary>
	void CheckMissionAfterRollbackUpdate()
	{
		int completedCount = 0;

		for (int i = 0; i < spearFearMissionCompleted.Length; i++)
		{
			if (spearFearMissionCompleted [i])
				completedCount++;
		}

		SpearFearCurrentMisssion = completedCount;

		// Rank is assigned per castle in order, so a later castle overrides an earlier one:
		// SpearFear 6 and CannonKaboom 3 give 2 then 3. If every castle has fewer than 3
		// completed, the stored rank is left as it was.
		if (SpearFearCurrentMisssion >= 3)
			PlayerRank = 1;
		if (SpearFearCurrentMisssion >= 6)
			PlayerRank = 2;

		// Must run after the index is stored, because the loop compares against the property just
		// written.
		for (int i = 0; i < spearFearMissionCompleted.Length; i++)
		{
			if (SpearFearCurrentMisssion > i)
			{
				spearFearMissionCompleted [i] = true;
			}
			else
			{
				spearFearMissionCompleted [i] = false;
			}
		}
			
		completedCount = 0;

		for (int i = 0; i < cannonKaboomMissionCompleted.Length; i++)
		{
			if (cannonKaboomMissionCompleted [i])
				completedCount++;
		}

		CannonKaboomCurrentMisssion = completedCount;

		if (CannonKaboomCurrentMisssion >= 3)
			PlayerRank = 3;
		if (CannonKaboomCurrentMisssion >= 6)
			PlayerRank = 4;

		for (int i = 0; i < cannonKaboomMissionCompleted.Length; i++)
		{
			if (CannonKaboomCurrentMisssion > i)
			{
				cannonKaboomMissionCompleted [i] = true;
			}
			else
			{
				cannonKaboomMissionCompleted [i] = false;
			}
		}

		completedCount = 0;

		for (int i = 0; i < dragonBurpMissionCompleted.Length; i++)
		{
			if (dragonBurpMissionCompleted [i])
				completedCount++;
		}

		DragonBurpCurrentMisssion = completedCount;

		if (DragonBurpCurrentMisssion >= 3)
			PlayerRank = 5;
		if (DragonBurpCurrentMisssion >= 6)
			PlayerRank = 6;


		for (int i = 0; i < dragonBurpMissionCompleted.Length; i++)
		{
			if (DragonBurpCurrentMisssion > i)
			{
				dragonBurpMissionCompleted [i] = true;
			}
			else
			{
				dragonBurpMissionCompleted [i] = false;
			}
		}

		// Writes the rewritten flags back so storage matches the recomputed indices.
		SaveMissionCompleted ();
	}


    /// <summary>
    /// Persistent dodge count; each aiNumber 2 event adds 2, and completing a dodge mission resets
    /// it to 0.
    /// </summary>
    public int DodgeCounterTotal
    {
        get
        {
            return PlayerPrefs.GetInt("DodgeCounterTotal", 0);
        }
        set
        {
            PlayerPrefs.SetInt("DodgeCounterTotal", value);
        }
    }
	/// <summary>
	/// Single-run counters are plain fields hidden from the Inspector; they are not persisted and
	/// are cleared only by ResetSingleRunVariables.
	/// </summary>
	[HideInInspector]
	public int singleRunSpearMan = 0;
	[HideInInspector]
	public int singleRunCannonier = 0;
	[HideInInspector]
	public int singleRunDragon = 0;
	[HideInInspector]
	public int singleRunAll = 0;
	[HideInInspector]
	public int dodgeCounter = 0;
	[HideInInspector]
	public int waveSurviveCounter = 0;

    /// <summary>
    /// Static and shared by every instance, with six entries per castle; the code reads values,
    /// cheatValues and energyPoint from each entry.
    /// </summary>
    public static MissionData[] SpearFear = new MissionData[6];
    public static MissionData[] CannonKaboom = new MissionData[6];
    public static MissionData[] DragonBurp = new MissionData[6];

    /// <summary>
    /// Index of the next mission in the SpearFear chain, from 0 to 6; reaching 6 ends the chain and
    /// opens castle 1 in CheckMission.
    /// </summary>
    public int SpearFearCurrentMisssion
    {
        get
        {
            return PlayerPrefs.GetInt("SpearFearCurrentMisssion", 0);
        }
        set
        {
            PlayerPrefs.SetInt("SpearFearCurrentMisssion", value);
        }
    }

    /// <summary>
    /// Index of the next CannonKaboom mission; castle 2 needs this at 6 as well as SpearFear at 6.
    /// </summary>
    public int CannonKaboomCurrentMisssion
    {
        get
        {
            return PlayerPrefs.GetInt("CannonKaboomCurrentMisssion", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CannonKaboomCurrentMisssion", value);
        }
    }

    public int DragonBurpCurrentMisssion
    {
        get
        {
            return PlayerPrefs.GetInt("DragonBurpCurrentMisssion", 0);
        }
        set
        {
            PlayerPrefs.SetInt("DragonBurpCurrentMisssion", value);
        }
    }

    /// <summary>
    /// Persistent rank used as the sprite index in SetPlayerFace; SetPlayerRank adds 1 and
    /// CheckMissionAfterRollbackUpdate can set it to a value from 1 to 6.
    /// </summary>
    public int PlayerRank
    {
        get
        {
            return PlayerPrefs.GetInt("PlayerRank", 0);
        }
        set
        {
            PlayerPrefs.SetInt("PlayerRank", value);
        }
    }


    /// <summary>
    /// Stored through PlayerPrefsX as a bool; SetPlayerRank sets it to true on every rank-up.
    /// </summary>
    public bool IsHelmetUpgrade
	{
		get
		{
			return PlayerPrefsX.GetBool ("IsHelmetUpgrade", false);
		}
		set
		{
			PlayerPrefsX.SetBool ("IsHelmetUpgrade", value);
		}
	}

	/// <summary>
	/// Lifetime statistics; the single-argument PlayerPrefs.GetInt returns 0 for a missing key, so
	/// these start at zero.
	/// </summary>
	public int TotalKillsAllCastel
    {
        get
        {
            return PlayerPrefs.GetInt("TotalKillsAllCastel");
        }
        set
        {
            PlayerPrefs.SetInt("TotalKillsAllCastel", value);
        }
    }

    public int TotalSpearFearCastleKills
    {
        get
        {
            return PlayerPrefs.GetInt("TotalSpearFearCastleKills");
        }
        set
        {
            PlayerPrefs.SetInt("TotalSpearFearCastleKills", value);
        }
    }

    public int TotalCannonKaboomCastelKills
    {
        get
        {
            return PlayerPrefs.GetInt("TotalCannonKaboomCastelKills");
        }
        set
        {
            PlayerPrefs.SetInt("TotalCannonKaboomCastelKills", value);
        }
    }

    public int TotalDragonBurpCastelKills
    {
        get
        {
            return PlayerPrefs.GetInt("TotalDragonBurpCastelKills");
        }
        set
        {
            PlayerPrefs.SetInt("TotalDragonBurpCastelKills", value);
        }
    }

    public int TotalSpearMenKillsAllCastel
    {
        get
        {
            return PlayerPrefs.GetInt("TotalSpearMenKillsAllCastel");
        }
        set
        {
            PlayerPrefs.SetInt("TotalSpearMenKillsAllCastel", value);
        }
    }

    public int TotalCannoneerKillsAllCastel
    {
        get
        {
            return PlayerPrefs.GetInt("TotalCannoneerKillsAllCastel");
        }
        set
        {
            PlayerPrefs.SetInt("TotalCannoneerKillsAllCastel", value);
        }
    }

    public int TotalDragonKillsAllCastel
    {
        get
        {
            return PlayerPrefs.GetInt("TotalDragonKillsAllCastel");
        }
        set
        {
            PlayerPrefs.SetInt("TotalDragonKillsAllCastel", value);
        }
    }

    public int HighestDragonKillsInSingleRun
    {
        get
        {
            return PlayerPrefs.GetInt("HighestDragonKillsInSingleRun");
        }
        set
        {
            PlayerPrefs.SetInt("HighestDragonKillsInSingleRun", value);
        }
    }

    public int TotalArrowDodgeAllCastel
    {
        get
        {
            return PlayerPrefs.GetInt("TotalArrowDodgeAllCastel");
        }
        set
        {
            PlayerPrefs.SetInt("TotalArrowDodgeAllCastel", value);
        }
    }

    public int TotalGameplayTimeAllCastel
    {
        get
        {
            return PlayerPrefs.GetInt("TotalGameplayTimeAllCastel");
        }
        set
        {
            PlayerPrefs.SetInt("TotalGameplayTimeAllCastel", value);
        }
    }

    public int HighestWaveReachedAllCastel
    {
        get
        {
            return PlayerPrefs.GetInt("HighestWaveReachedAllCastel");
        }
        set
        {
            PlayerPrefs.SetInt("HighestWaveReachedAllCastel", value);
        }
    }

    public int PlayerCurrentRank
    {
        get
        {
            return PlayerPrefs.GetInt("PlayerCurrentRank");
        }
        set
        {
            PlayerPrefs.SetInt("PlayerCurrentRank", value);
        }
    }

    public int TotalRevive
    {
        get
        {
            return PlayerPrefs.GetInt("TotalRevive");
        }
        set
        {
            PlayerPrefs.SetInt("TotalRevive", value);
        }
    }

    public int TotalDeathAllCastel
    {
        get
        {
            return PlayerPrefs.GetInt("TotalDeathAllCastel");
        }
        set
        {
            PlayerPrefs.SetInt("TotalDeathAllCastel", value);
        }
    }

    /// <summary>
    /// Receives SetUnlockMissionFlag(false) after each completion, and its anyItemUnlocked flag
    /// selects which text set InitMissionTextArray builds.
    /// </summary>
    public MissionMenuState missionMenuState;

    public bool isSingleRunMission;

    /// <summary>
    /// Debug string overwritten by each Check method with the counter and target, prefixed
    /// "Success" when the mission completes.
    /// </summary>
    string status = "Nothing";
    /// <summary>
    /// Makes ShowInGameCollectibles play the particle at most once per component instance.
    /// </summary>
    private bool isInGameCollecticleShown = false;
	/// <summary>
	/// Run counters that SetStatistics uses for best-ever records; ResetSingleRunVariables leaves
	/// them untouched, so they keep counting for the life of this component.
	/// </summary>
	int numberOfDragonKilledInSingleRun = 0;
	int numberOfWaveSurvivedInSingleRun = 0;

    /// <summary>
    /// Gate read by CheckMission; every completion sets it to false, so after that only the
    /// statistics keep updating, and within this class only Awake sets it back to true.
    /// </summary>
    public bool checkMissionForCompletion = false;
    /// <summary>
    /// Static flag set to true by SetPlayerRank; nothing in this class clears it.
    /// </summary>
    public static bool isRankUpgrade = false;

    /// <summary>
    /// The order matters: flags are loaded before being normalized, cheat targets are swapped in
    /// before the text is built so the text shows them, and the face is set last so it uses the
    /// recomputed rank.
    /// </summary>
    void Awake()
    {
        instance = this;
        checkMissionForCompletion = true;
        LoadMissionCompleted();
		CheckMissionAfterRollbackUpdate ();

		if (isCheat) 
		{
			// One loop bounded by SpearFear.Length covers all three arrays, so all three must have
			// the same length.
			for (int i = 0; i < SpearFear.Length; i++)
			{
				SpearFear [i].values = SpearFear [i].cheatValues;
				CannonKaboom [i].values = CannonKaboom [i].cheatValues;
				DragonBurp [i].values = DragonBurp [i].cheatValues;
			}
		}
        InitMissionTextArray();
		SetPlayerFace ();
    }

    /// <summary>
    /// 18 rows by 2 columns: column 0 is a rich-text description ending in a colored
    /// "current/target", and column 1 is "ALL" or "SINGLE RUN". The row is castle*6 plus the
    /// mission index, which SetMissionTextForRevive relies on.
    /// </summary>
    public string[,] missionText;
    public void InitMissionTextArray()
    {
        // With anyItemUnlocked, every row shows target/target; otherwise it shows the live
        // counters. The strings are snapshots taken at call time, so the method must be called
        // again for them to reflect new progress.
        if (missionMenuState.anyItemUnlocked)
        {
            missionText = new string[,] 	{ //type,
											{"Defeat " + SpearFear [0].values + " enemies. <color=#FF9A0EFF>" + SpearFear [0].values + "/" + SpearFear [0].values + "</color>", "ALL"},
                                            {"Defeat " + SpearFear [1].values + " spearmen in a single run. <color=#FF9A0EFF>" + SpearFear [1].values  + "/" + SpearFear [1].values  + "</color>", "SINGLE RUN"},
                                            {"Dodge " + SpearFear [2].values + " crossbowmen attack. <color=#FF9A0EFF>" + SpearFear [2].values + "/" + SpearFear [2].values + "</color>", "ALL"},
											{"Survive for " + SpearFear [3].values + " Waves in a single game. <color=#FF9A0EFF>" + SpearFear [3].values + "/" + SpearFear [3].values + "</color>", "SINGLE RUN"},
											{"Defeat " + SpearFear [4].values + " enemies. <color=#FF9A0EFF>" + SpearFear [4].values + "/" + SpearFear [4].values + "</color>", "ALL"},
											{"Defeat " + SpearFear [5].values + " spearmen in a single run. <color=#FF9A0EFF>" + SpearFear [5].values + "/" + SpearFear [5].values + "</color>", "SINGLE RUN" },
		
											{"Defeat " + CannonKaboom[0].values + " Cannoneers in a single run. <color=#FF9A0EFF>" + CannonKaboom [0].values + "/" + CannonKaboom [0].values + "</color>", "SINGLE RUN"},
											{"Defeat " + CannonKaboom[1].values + " Cannoneers. <color=#FF9A0EFF>" + CannonKaboom [1].values + "/" + CannonKaboom [1].values + "</color>", "ALL" },
											{"Defeat " + CannonKaboom[2].values + " enemies in a single run. <color=#FF9A0EFF>" + CannonKaboom [2].values + "/" + CannonKaboom [2].values + "</color>", "SINGLE RUN" },
											{"Defeat " + CannonKaboom[3].values + " Cannoneers in a single run. <color=#FF9A0EFF>" + CannonKaboom [3].values + "/" + CannonKaboom [3].values + "</color>", "SINGLE RUN" },
											{"Dodge " + CannonKaboom[4].values + " crossbowmen attack. <color=#FF9A0EFF>" + CannonKaboom [4].values + "/" + CannonKaboom [4].values + "</color>", "ALL" },
											{"Survive " + CannonKaboom[5].values + " waves in a single game. <color=#FF9A0EFF>" + CannonKaboom [5].values + "/" + CannonKaboom [5].values + "</color>", "SINGLE RUN" },

											{"Defeat " + DragonBurp[0].values + " enemies. <color=#FF9A0EFF>" + DragonBurp [0].values + "/" + DragonBurp [0].values + "</color>", "ALL" },
											{"Defeat " + DragonBurp[1].values + " enemies in a single run. <color=#FF9A0EFF>" + DragonBurp [1].values + "/" + DragonBurp [1].values + "</color>", "SINGLE RUN" },
											{"Defeat " + DragonBurp[2].values + " Dragons in a single run. <color=#FF9A0EFF>" + DragonBurp [2].values + "/" + DragonBurp [2].values + "</color>", "SINGLE RUN" },
											{"Defeat " + DragonBurp[3].values + " Dragons in a single run. <color=#FF9A0EFF>" + DragonBurp [3].values + "/" + DragonBurp [3].values + "</color>", "SINGLE RUN" },
											{"Survive for " + DragonBurp[4].values + " waves in a single game. <color=#FF9A0EFF>" + DragonBurp [4].values + "/" + DragonBurp [4].values + "</color>", "SINGLE RUN" },
											{"Defeat " + DragonBurp[5].values + " enemies in a single run. <color=#FF9A0EFF>" + DragonBurp [5].values + "/" + DragonBurp [5].values + "</color>", "SINGLE RUN" },
                                        };
        }
        else
        {

            // Each row's counter is the same one its Check method advances; for example, row 1
            // shows singleRunSpearMan, which CheckSingleRunSpearManMission counts, and row 7 shows
            // TotalCannonier.
            missionText = new string[,] 	{ //type,
											{"Defeat " + SpearFear [0].values + " enemies. <color=#FF9A0EFF>" + TotalAll + "/" + SpearFear [0].values + "</color>", "ALL"},
											{"Defeat " + SpearFear [1].values + " spearmen in a single run. <color=#FF9A0EFF>" + singleRunSpearMan + "/" + SpearFear [1].values  + "</color>", "SINGLE RUN"},
								            {"Dodge " + SpearFear [2].values + " crossbowmen attack. <color=#FF9A0EFF>" + DodgeCounterTotal + "/" + SpearFear [2].values + "</color>", "ALL"},
											{"Survive for " + SpearFear [3].values + " Waves in a single game. <color=#FF9A0EFF>" + waveSurviveCounter + "/" + SpearFear [3].values + "</color>", "SINGLE RUN"},
											{"Defeat " + SpearFear [4].values + " enemies. <color=#FF9A0EFF>" + TotalAll + "/" + SpearFear [4].values + "</color>", "ALL"},
											{"Defeat " + SpearFear [5].values + " spearmen in a single run. <color=#FF9A0EFF>" + singleRunSpearMan + "/" + SpearFear [5].values + "</color>", "SINGLE RUN" },
		
											{"Defeat " + CannonKaboom[0].values + " Cannoneers in a single run. <color=#FF9A0EFF>" + singleRunCannonier + "/" + CannonKaboom [0].values + "</color>", "SINGLE RUN"},
											{"Defeat " + CannonKaboom[1].values + " Cannoneers. <color=#FF9A0EFF>" + TotalCannonier + "/" + CannonKaboom [1].values + "</color>", "ALL" },
											{"Defeat " + CannonKaboom[2].values + " enemies in a single run. <color=#FF9A0EFF>" + singleRunAll + "/" + CannonKaboom [2].values + "</color>", "SINGLE RUN" },
											{"Defeat " + CannonKaboom[3].values + " Cannoneers in a single run. <color=#FF9A0EFF>" + singleRunCannonier + "/" + CannonKaboom [3].values + "</color>", "SINGLE RUN" },
											{"Dodge " + CannonKaboom[4].values + " crossbowmen attack. <color=#FF9A0EFF>" + DodgeCounterTotal + "/" + CannonKaboom [4].values + "</color>", "ALL" },
											{"Survive " + CannonKaboom[5].values + " waves in a single game. <color=#FF9A0EFF>" + waveSurviveCounter + "/" + CannonKaboom [5].values + "</color>", "SINGLE RUN" },

											{"Defeat " + DragonBurp[0].values + " enemies. <color=#FF9A0EFF>" + TotalAll + "/" + DragonBurp [0].values + "</color>", "ALL" },
											{"Defeat " + DragonBurp[1].values + " enemies in a single run. <color=#FF9A0EFF>" + singleRunAll + "/" + DragonBurp [1].values + "</color>", "SINGLE RUN" },
											{"Defeat " + DragonBurp[2].values + " Dragons in a single run. <color=#FF9A0EFF>" + singleRunDragon + "/" + DragonBurp [2].values + "</color>", "SINGLE RUN" },
											{"Defeat " + DragonBurp[3].values + " Dragons in a single run. <color=#FF9A0EFF>" + singleRunDragon + "/" + DragonBurp [3].values + "</color>", "SINGLE RUN" },
                                            {"Survive for " + DragonBurp[4].values + " waves in a single game. <color=#FF9A0EFF>" + waveSurviveCounter + "/" + DragonBurp [4].values + "</color>", "SINGLE RUN" },
											{"Defeat " + DragonBurp[5].values + " enemies in a single run. <color=#FF9A0EFF>" + singleRunAll + "/" + DragonBurp [5].values + "</color>", "SINGLE RUN" },
			
										};
        }
    }

    /// <summary>
    /// C# runs static initializers in textual order, so SpearFear is already assigned and each of
    /// the three flag arrays gets length 6.
    /// </summary>
    public static bool[] spearFearMissionCompleted = new bool[SpearFear.Length];
    public static bool[] cannonKaboomMissionCompleted = new bool[SpearFear.Length];
    public static bool[] dragonBurpMissionCompleted = new bool[SpearFear.Length];



    /// <summary>
    /// Reads one string per mission under the array name plus its index, such as
    /// "dragonBurpMissionCompleted3", and turns it into a bool with AESEncryption.DecryptBool.
    /// </summary>
    public void LoadMissionCompleted()
    {

        for (int i = 0; i < spearFearMissionCompleted.Length; i++)
        {
			spearFearMissionCompleted[i] = AESEncryption.DecryptBool(PlayerPrefs.GetString("spearFearMissionCompleted" + i));
        }

        for (int i = 0; i < cannonKaboomMissionCompleted.Length; i++)
        {
			cannonKaboomMissionCompleted[i] = AESEncryption.DecryptBool(PlayerPrefs.GetString("cannonKaboomMissionCompleted" + i));
        }

        for (int i = 0; i < dragonBurpMissionCompleted.Length; i++)
        {
			dragonBurpMissionCompleted[i] = AESEncryption.DecryptBool(PlayerPrefs.GetString("dragonBurpMissionCompleted" + i));
        }
    }

    /// <summary>
    /// Rewrites all 18 flags on every call, each encrypted with AESEncryption.EncryptBool under the
    /// same keys LoadMissionCompleted reads.
    /// </summary>
    void SaveMissionCompleted()
    {
        for (int i = 0; i < spearFearMissionCompleted.Length; i++)
        {
			PlayerPrefs.SetString("spearFearMissionCompleted" + i, AESEncryption.EncryptBool(spearFearMissionCompleted[i]));
        }

        for (int i = 0; i < cannonKaboomMissionCompleted.Length; i++)
        {
			PlayerPrefs.SetString("cannonKaboomMissionCompleted" + i, AESEncryption.EncryptBool(cannonKaboomMissionCompleted[i]));
        }

        for (int i = 0; i < dragonBurpMissionCompleted.Length; i++)
        {
			PlayerPrefs.SetString("dragonBurpMissionCompleted" + i, AESEncryption.EncryptBool(dragonBurpMissionCompleted[i]));
        }
    }

    /// <summary>
    /// aiNumber is the event code: -1 for a survived wave, 0 or 1 for spearmen, 2 for a dodge
    /// counted twice, 3 or 4 for cannoneers, 5 for a dragon. Statistics update even while checking
    /// is off. Castle 1 progresses only after all six SpearFear missions are done, and castle 2
    /// only after both earlier chains; any other levelID checks nothing.
    /// </summary>
    public void CheckMission(int aiNumber)
    {
		SetStatistics (aiNumber);

		if (checkMissionForCompletion)
        {
            switch (Global.levelID)
            {
                case 0:
                    if (SpearFearCurrentMisssion < SpearFear.Length)
                        SpearFearMission(SpearFearCurrentMisssion, aiNumber);
                    break;
                case 1:
                    if (SpearFearCurrentMisssion == SpearFear.Length)
                    {
                        if (CannonKaboomCurrentMisssion < CannonKaboom.Length)
                            CannonKaboomMission(CannonKaboomCurrentMisssion, aiNumber);
                    }
                    break;
                case 2:
                    if (SpearFearCurrentMisssion == SpearFear.Length
                        && CannonKaboomCurrentMisssion == CannonKaboom.Length)
                    {
                        if (DragonBurpCurrentMisssion < DragonBurp.Length)
                            DragonBurpMission(DragonBurpCurrentMisssion, aiNumber);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Sends WatchVideoState how much the current mission still needs and what kind it is. Example:
    /// target 50 with MissionValue 30 gives a difference of 20. The second mission's difference and
    /// type are always passed as 0 and empty.
    /// </summary>
    public void SetMissionTextForRevive()
    {
        int level = Global.levelID;
        int _mission1_Differnce = 0;
        int _mission2_Differnce = 0;
        string _mission1_Type = string.Empty;
        string _mission2_Type = string.Empty;
        int everyMissionCount = (SpearFearCurrentMisssion + CannonKaboomCurrentMisssion + DragonBurpCurrentMisssion);
        int totalAllMissionCount = SpearFear.Length + CannonKaboom.Length + DragonBurp.Length;
        // .. To calculate mission one difference value
        switch (level)
        {
            case 0:
                if (SpearFearCurrentMisssion < SpearFear.Length)
                {
                    if (everyMissionCount != NotAvailable)
                    {
                        if (MissionValue != 0)
                        {
                            _mission1_Differnce = SpearFear[SpearFearCurrentMisssion].values - MissionValue;
                        }
                    }
                }
                break;

            case 1:
                if (CannonKaboomCurrentMisssion < CannonKaboom.Length)
                {
                    // Castles 1 and 2 compute a difference only at rank 2 or more and at rank 4 or
                    // more respectively; otherwise the difference stays 0.
                    if (this.PlayerRank >= 2)
                    {
                        if (everyMissionCount != NotAvailable)
                        {
                            if (MissionValue != 0)
                            {
                                _mission1_Differnce = CannonKaboom[CannonKaboomCurrentMisssion].values - MissionValue;
                            }
                        }
                    }
                }
                break;
            case 2:
                if (DragonBurpCurrentMisssion < DragonBurp.Length)
                {
                    if (this.PlayerRank >= 4)
                    {
                        if (everyMissionCount != NotAvailable)
                        {
                            if (MissionValue != 0)
                            {
                                _mission1_Differnce = DragonBurp[DragonBurpCurrentMisssion].values - MissionValue;
                            }
                        }
                    }
                }
                break;
        }

        // .. to set the mission types
        if (everyMissionCount < (totalAllMissionCount))
        {
            // The keyword order decides ties: "enemies" is checked first, and "waves" is matched
            // in lower case because the texts use both "Waves" and "waves". For example, "Dodge 10
            // crossbowmen attack." gives CROSSBOWMEN.
            if (missionText[everyMissionCount, 0].Contains("enemies"))
            {
                _mission1_Type = "ENEMY";
            }
            else if (missionText[everyMissionCount, 0].Contains("spearmen"))
            {
                _mission1_Type = "SPEARMAN";
            }
            else if (missionText[everyMissionCount, 0].Contains("crossbowmen"))
            {
                _mission1_Type = "CROSSBOWMEN";
            }
            else if (missionText[everyMissionCount, 0].ToLower().Contains("waves"))
            {
                _mission1_Type = "WAVE";
            }
            else if (missionText[everyMissionCount, 0].Contains("Cannoneers"))
            {
                _mission1_Type = "CANNONEER";
            }
            else if (missionText[everyMissionCount, 0].Contains("Dragons"))
            {
                _mission1_Type = "DRAGON";
            }
        }

        WatchVideoState.instance.differenceInMissionValueOne = _mission1_Differnce;
        WatchVideoState.instance.differenceInMissionValueTwo = _mission2_Differnce;
        WatchVideoState.instance.missionOneType = _mission1_Type;
        WatchVideoState.instance.missionTwoType = _mission2_Type;
    }

    /// <summary>
    /// Maps a mission index to its Check method and target; only indices 2 and 5 pass true and
    /// raise the rank. Across the three castles this gives at most six rank-ups, matching the
    /// thresholds of 3 and 6 in CheckMissionAfterRollbackUpdate.
    /// </summary>
    public void SpearFearMission(int loCurrentMission, int aiNumber)
    {
        switch (loCurrentMission)
        {
            case 0:
                CheckTotalAllMission(SpearFear[loCurrentMission].values, false, aiNumber);
                break;
            case 1:
                CheckSingleRunSpearManMission(SpearFear[loCurrentMission].values, false, aiNumber);
                break;
            case 2:
                CheckTotalDodgeMission(SpearFear[loCurrentMission].values, true, aiNumber);
                break;
            case 3:
                CheckSurviveMission(SpearFear[loCurrentMission].values, false, aiNumber);
                break;
            case 4:
                CheckTotalAllMission(SpearFear[loCurrentMission].values, false, aiNumber);
                break;
            case 5:
                CheckSingleRunSpearManMission(SpearFear[loCurrentMission].values, true, aiNumber);
                break;
        }
    }

    /// <summary>
    /// Same mapping for castle 1: indices 2 and 5 raise the rank, and the wave mission at index 5
    /// counts only aiNumber -1.
    /// </summary>
    public void CannonKaboomMission(int loCurrentMission, int aiNumber)
    {
        switch (loCurrentMission)
        {
            case 0:
                CheckSingleRunCannonierMission(CannonKaboom[loCurrentMission].values, false, aiNumber);
                break;
            case 1:
                CheckTotalCannonierMission(CannonKaboom[loCurrentMission].values, false, aiNumber);
                break;
            case 2:
                CheckSingleRunAllMission(CannonKaboom[loCurrentMission].values, true, aiNumber);
                break;
            case 3:
                CheckSingleRunCannonierMission(CannonKaboom[loCurrentMission].values, false, aiNumber);
                break;
            case 4:
                CheckTotalDodgeMission(CannonKaboom[loCurrentMission].values, false, aiNumber);
                break;
            case 5:
                CheckSurviveMission(CannonKaboom[loCurrentMission].values, true, aiNumber);
                break;
        }
    }

    /// <summary>
    /// Same mapping for castle 2; indices 2 and 5 raise the rank, and the other indices only set
    /// the unlock flag.
    /// </summary>
    public void DragonBurpMission(int loCurrentMission, int aiNumber)
    {
        switch (loCurrentMission)
        {
            case 0:
                CheckTotalAllMission(DragonBurp[loCurrentMission].values, false, aiNumber);
                break;
            case 1:
                CheckSingleRunAllMission(DragonBurp[loCurrentMission].values, false, aiNumber);
                break;
            case 2:
                CheckSingleRunDragonMission(DragonBurp[loCurrentMission].values, true, aiNumber);
                break;
            case 3:
                CheckSingleRunDragonMission(DragonBurp[loCurrentMission].values, false, aiNumber);
                break;
            case 4:
                CheckSurviveMission(DragonBurp[loCurrentMission].values, false, aiNumber);
                break;
            case 5:
                CheckSingleRunAllMission(DragonBurp[loCurrentMission].values, true, aiNumber);
                break;
        }
    }

	/// <summary>
	/// Adds one rank and sets the flags that the helmet and rank displays read; it also makes the
	/// same unlock-flag call as the branch without a rank-up.
	/// </summary>
	void SetPlayerRank()
	{
		isRankUpgrade = true;
		IsHelmetUpgrade = true;
		PlayerRank++;
		missionMenuState.SetUnlockMissionFlag(false);
	}
	/// <summary>
	/// Sends a single analytics event through FlurryClass, with the session, score and mission
	/// parameters and two empty slots.
	/// </summary>
	void SendMissionCompletedEvent()
	{
		FlurryClass.SendGenericEvent (EventName.Progression_Mission_Completed, 
		                              Param1.UDID, 												Param2.SessionCount.ToString (), 								//param 1 and 2
		                              Param3.LifeTimeSessionTime.ToString (), 						Param4.CurrentSessionTime.ToString (), 							//param 3 and 4
		                              Param5.TopScore.ToString (), 									Param6.UnlockedTill.ToString (), 
		                              Param7.LocationNumber.ToString (), 							Param8.MissionID, 
		                              Param9.EMPTY, 												Param10.EMPTY);
	}

    /// <summary>
    /// Completion follows the same pattern as the other Check methods: mark the flag at the current
    /// index of the castle chosen by Global.levelID, send the event, advance that index, reset this
    /// persistent counter, clear MissionValue, stop further checks, then raise the rank or set the
    /// unlock flag, and save.
    /// </summary>
    private void CheckTotalSpearManMission(int loValue, bool isPlayerRankUpgradable, int aiNumber)
    {
        switch (aiNumber)
        {
            case 0:
            case 1:
                TotalSpearMan++;
                break;
        }
        MissionValue = TotalSpearMan;
        status = "CheckTotalSpearManMission: " + TotalSpearMan + " _ " + loValue;
        if (TotalSpearMan >= loValue)
        {					
			switch (Global.levelID)
			{
			case 0:
				spearFearMissionCompleted [SpearFearCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++SpearFearCurrentMisssion;
				break;
			case 1:
				cannonKaboomMissionCompleted [CannonKaboomCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++CannonKaboomCurrentMisssion;
				break;
			case 2:
				dragonBurpMissionCompleted [DragonBurpCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++DragonBurpCurrentMisssion;
				break;
			}

            status = "Success: " + TotalSpearMan + " _ " + loValue;
            TotalSpearMan = 0;
            MissionValue = 0;
            checkMissionForCompletion = false;
            if (isPlayerRankUpgradable)
                SetPlayerRank();
            else
                missionMenuState.SetUnlockMissionFlag(false);

			SaveMissionCompleted ();
        }
    }

    /// <summary>
    /// Counts aiNumber 3 and 4 only; any other code just re-tests the stored total against the
    /// target.
    /// </summary>
    private void CheckTotalCannonierMission(int loValue, bool isPlayerRankUpgradable, int aiNumber)
    {
        if (aiNumber == 3 || aiNumber == 4)
        {
			TotalCannonier++;
        }
		status = "CheckTotalCannonierMission: " + TotalCannonier + " _ " + loValue;
		MissionValue = TotalCannonier;
		if (TotalCannonier >= loValue)
        {					
			switch (Global.levelID)
			{
			case 0:
				spearFearMissionCompleted [SpearFearCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++SpearFearCurrentMisssion;
				break;
			case 1:
				cannonKaboomMissionCompleted [CannonKaboomCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++CannonKaboomCurrentMisssion;
				break;
			case 2:
				dragonBurpMissionCompleted [DragonBurpCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++DragonBurpCurrentMisssion;
				break;
			}

            status = "Success: " + TotalCannonier + " _ " + loValue;
			MissionValue = 0;
			TotalCannonier = 0;
			checkMissionForCompletion = false;
			if (isPlayerRankUpgradable)
				SetPlayerRank();
			else
				missionMenuState.SetUnlockMissionFlag(false);

			SaveMissionCompleted ();
        }
    }

    /// <summary>
    /// Unlike its siblings, this sends the analytics event after the switch, so it fires even for a
    /// levelID outside 0 to 2.
    /// </summary>
    private void CheckTotalDragonMission(int loValue, bool isPlayerRankUpgradable, int aiNumber)
    {
        if (aiNumber == 5)
        {
			TotalDragon++;
        }
		status = "CheckTotalDragonMission: " + TotalDragon + " _ " + loValue;
		MissionValue = TotalDragon;
		if (TotalDragon >= loValue)
        {					
			switch (Global.levelID)
			{
			case 0:
				spearFearMissionCompleted [SpearFearCurrentMisssion] = true;
				++SpearFearCurrentMisssion;
				break;
			case 1:
				cannonKaboomMissionCompleted [CannonKaboomCurrentMisssion] = true;
				++CannonKaboomCurrentMisssion;
				break;
			case 2:
				dragonBurpMissionCompleted [DragonBurpCurrentMisssion] = true;
				++DragonBurpCurrentMisssion;
				break;
			}

            status = "Success: " + TotalDragon + " _ " + loValue;
			MissionValue = 0;
			TotalDragon = 0;
			checkMissionForCompletion = false;
			SendMissionCompletedEvent ();

			if (isPlayerRankUpgradable)
				SetPlayerRank();
			else
				missionMenuState.SetUnlockMissionFlag(false);

			SaveMissionCompleted ();
        }
    }

    /// <summary>
    /// Example: target 10, TotalAll 9 and aiNumber 2 give 11, which completes the mission; the
    /// reset to 0 then drops the surplus of 1 rather than carrying it over.
    /// </summary>
    private void CheckTotalAllMission(int loValue, bool isPlayerRankUpgradable, int aiNumber)
    {
        if (aiNumber != NotAvailable)
        {
            if (aiNumber == 2)
			    TotalAll += 2;
            else
                TotalAll++;
        }    
        MissionValue = TotalAll;
        status = "CheckTotalAllMission: " + TotalAll + " _ " + loValue;

        if (TotalAll >= loValue)
        {
			switch (Global.levelID)
			{
			case 0:
				spearFearMissionCompleted [SpearFearCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++SpearFearCurrentMisssion;
				break;
			case 1:
				cannonKaboomMissionCompleted [CannonKaboomCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++CannonKaboomCurrentMisssion;
				break;
			case 2:
				dragonBurpMissionCompleted [DragonBurpCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++DragonBurpCurrentMisssion;
				break;
			}

			status = "Success: " + TotalAll + " _ " + loValue;
			MissionValue = 0;
			TotalAll = 0;
			checkMissionForCompletion = false;
			if (isPlayerRankUpgradable)
				SetPlayerRank();
			else
				missionMenuState.SetUnlockMissionFlag(false);

			SaveMissionCompleted ();
        }
    }

    /// <summary>
    /// Single-run counters are not reset on completion; they stay at their value until
    /// ResetSingleRunVariables runs.
    /// </summary>
    private void CheckSingleRunSpearManMission(int loValue, bool isPlayerRankUpgradable, int aiNumber)
    {
        switch (aiNumber)
        {
            case 0:
            case 1:
                singleRunSpearMan++;
                break;
        }
        MissionValue = singleRunSpearMan;
        status = "CheckSingleRunSpearManMission: " + singleRunSpearMan + " _ " + loValue;
        if (singleRunSpearMan >= loValue)
        {					
			switch (Global.levelID)
			{
			case 0:
				spearFearMissionCompleted [SpearFearCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++SpearFearCurrentMisssion;
				break;
			case 1:
				cannonKaboomMissionCompleted [CannonKaboomCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++CannonKaboomCurrentMisssion;
				break;
			case 2:
				dragonBurpMissionCompleted [DragonBurpCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++DragonBurpCurrentMisssion;
				break;
			}

            status = "Success: " + singleRunSpearMan + " _ " + loValue;
            MissionValue = 0;
			checkMissionForCompletion = false;
			if (isPlayerRankUpgradable)
				SetPlayerRank();
			else
				missionMenuState.SetUnlockMissionFlag(false);

			SaveMissionCompleted ();
        }
    }

    /// <summary>
    /// Counts aiNumber 3 and 4; the CannonKaboom chain uses this for indices 0 and 3, each needing
    /// its own run total.
    /// </summary>
    private void CheckSingleRunCannonierMission(int loValue, bool isPlayerRankUpgradable, int aiNumber)
    {
        if (aiNumber == 3 || aiNumber == 4)
            singleRunCannonier++;
        MissionValue = singleRunCannonier;
        status = "CheckSingleRunCannonierMission: " + singleRunCannonier + " _ " + loValue;
        if (singleRunCannonier >= loValue)
        {
			switch (Global.levelID)
			{
			case 0:
				spearFearMissionCompleted [SpearFearCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++SpearFearCurrentMisssion;
				break;
			case 1:
				cannonKaboomMissionCompleted [CannonKaboomCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++CannonKaboomCurrentMisssion;
				break;
			case 2:
				dragonBurpMissionCompleted [DragonBurpCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++DragonBurpCurrentMisssion;
				break;
			}

            status = "Success: " + singleRunCannonier + " _ " + loValue;
            MissionValue = 0;
			checkMissionForCompletion = false;
			if (isPlayerRankUpgradable)
				SetPlayerRank();
			else
				missionMenuState.SetUnlockMissionFlag(false);
			SaveMissionCompleted ();
        }
    }

    /// <summary>
    /// Counts only dragons, aiNumber 5; DragonBurp indices 2 and 3 both use it, and only index 2
    /// raises the rank.
    /// </summary>
    private void CheckSingleRunDragonMission(int loValue, bool isPlayerRankUpgradable, int aiNumber)
    {
        if (aiNumber == 5)
            singleRunDragon++;
        status = "CheckSingleRunDragonMission: " + singleRunDragon + " _ " + loValue;
        MissionValue = singleRunDragon;
        if (singleRunDragon >= loValue)
        {
			switch (Global.levelID)
			{
			case 0:
				spearFearMissionCompleted [SpearFearCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++SpearFearCurrentMisssion;
				break;
			case 1:
				cannonKaboomMissionCompleted [CannonKaboomCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++CannonKaboomCurrentMisssion;
				break;
			case 2:
				dragonBurpMissionCompleted [DragonBurpCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++DragonBurpCurrentMisssion;
				break;
			}

            status = "Success: " + singleRunDragon + " _ " + loValue;
            MissionValue = 0;
			checkMissionForCompletion = false;
			if (isPlayerRankUpgradable)
				SetPlayerRank();
			else
				missionMenuState.SetUnlockMissionFlag(false);

			SaveMissionCompleted ();
        }
    }

    /// <summary>
    /// Counts every kill event in the current run, with aiNumber 2 adding 2 and a survived wave
    /// adding nothing.
    /// </summary>
    private void CheckSingleRunAllMission(int loValue, bool isPlayerRankUpgradable, int aiNumber)
    {
        if (aiNumber != NotAvailable)
        {
            if (aiNumber == 2)
                singleRunAll += 2;
            else
                singleRunAll++;
        }
        status = "CheckSingleRunAllMission: " + singleRunAll + " _ " + loValue;
        MissionValue = singleRunAll;
        if (singleRunAll >= loValue)
        {					
			switch (Global.levelID)
			{
			case 0:
				spearFearMissionCompleted [SpearFearCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++SpearFearCurrentMisssion;
				break;
			case 1:
				cannonKaboomMissionCompleted [CannonKaboomCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++CannonKaboomCurrentMisssion;
				break;
			case 2:
				dragonBurpMissionCompleted [DragonBurpCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++DragonBurpCurrentMisssion;
				break;
			}

            status = "Success: " + singleRunAll + " _ " + loValue;
            MissionValue = 0;
			checkMissionForCompletion = false;
			if (isPlayerRankUpgradable)
				SetPlayerRank();
			else
				missionMenuState.SetUnlockMissionFlag(false);

			SaveMissionCompleted ();
        }

    }
		
    /// <summary>
    /// Only aiNumber 2 counts, adding 2 each time, which matches SetStatistics adding 2 to
    /// TotalArrowDodgeAllCastel.
    /// </summary>
    private void CheckTotalDodgeMission(int loValue, bool isPlayerRankUpgradable, int aiNumber)
    {
        if (aiNumber == 2)
            DodgeCounterTotal += 2;

        status = "CheckDodgeMission: " + DodgeCounterTotal + " _ " + loValue;
        MissionValue = DodgeCounterTotal;
        if (DodgeCounterTotal >= loValue)
        {					
			switch (Global.levelID)
			{
			case 0:
				spearFearMissionCompleted [SpearFearCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++SpearFearCurrentMisssion;
				break;
			case 1:
				cannonKaboomMissionCompleted [CannonKaboomCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++CannonKaboomCurrentMisssion;
				break;
			case 2:
				dragonBurpMissionCompleted [DragonBurpCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++DragonBurpCurrentMisssion;
				break;
			}

            status = "Success: " + DodgeCounterTotal + " _ " + loValue;
			MissionValue = 0;
			DodgeCounterTotal = 0;
			checkMissionForCompletion = false;
			if (isPlayerRankUpgradable)
				SetPlayerRank();
			else
				missionMenuState.SetUnlockMissionFlag(false);

			SaveMissionCompleted ();

        }
    }

    /// <summary>
    /// Only a survived-wave event, aiNumber -1, advances the counter; kill events just re-test the
    /// current count against the target.
    /// </summary>
    private void CheckSurviveMission(int loValue, bool isPlayerRankUpgradable, int aiNumber)
    {
        if (aiNumber == NotAvailable)
            waveSurviveCounter++;
        
        status = "CheckSurviveMission: " + waveSurviveCounter + " _ " + loValue;
        MissionValue = waveSurviveCounter;
        if (waveSurviveCounter >= loValue)
        {				
			switch (Global.levelID)
			{
			case 0:
				spearFearMissionCompleted [SpearFearCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++SpearFearCurrentMisssion;
				break;
			case 1:
				cannonKaboomMissionCompleted [CannonKaboomCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++CannonKaboomCurrentMisssion;
				break;
			case 2:
				dragonBurpMissionCompleted [DragonBurpCurrentMisssion] = true;
				SendMissionCompletedEvent ();
				++DragonBurpCurrentMisssion;
				break;
			}

            status = "Success: " + waveSurviveCounter + " _ " + loValue;
            MissionValue = 0;
			checkMissionForCompletion = false;
			if (isPlayerRankUpgradable)
				SetPlayerRank();
			else
				missionMenuState.SetUnlockMissionFlag(false);

			SaveMissionCompleted ();
        }

    }

    /// <summary>
    /// PlayerRank is used directly as an index, so each sprite array needs at least PlayerRank + 1
    /// entries.
    /// </summary>
    public void SetPlayerFace()
    {
		for(int i=0; i<playerHead.Length; i++)
		{
			playerHead[i].crown.sprite = playerHeadSprites.crownSprite[PlayerRank];
			playerHead[i].leftFace.sprite = playerHeadSprites.leftFaceSprite[PlayerRank];
			playerHead[i].rightFace.sprite = playerHeadSprites.rightFaceSprite[PlayerRank];
		}
    }

    /// <summary>
    /// Reads MissionMenuState.instance rather than the missionMenuState field. Example: 4 missions
    /// completed selects collectibleTexture[3].
    /// </summary>
    public void ShowInGameCollectibles()
    {
        if (MissionMenuState.instance.anyItemUnlocked)
        {
            if (!isInGameCollecticleShown)
            {
                isInGameCollecticleShown = true;
				collectibleParticle.GetComponent<Renderer>().material.mainTexture = collectibleTexture [SpearFearCurrentMisssion + CannonKaboomCurrentMisssion + DragonBurpCurrentMisssion - 1];
                collectibleParticle.Play(true);
            }
        }
    }

    /// <summary>
    /// aiNumber 2 counts as two kills in the overall and per-castle totals and also as two dodges;
    /// a survived wave adds no kills but can raise the best wave record.
    /// </summary>
    public void SetStatistics(int aiNumber)
    {
        if (aiNumber == 2)
        {
            TotalKillsAllCastel += 2;
        }
        else if (aiNumber != NotAvailable)
        {
            TotalKillsAllCastel++;
        }

        switch (Global.levelID)
        {
            case 0:
                // .. Spearfear Castel Stat
                if (aiNumber == 2)
                {
                    TotalSpearFearCastleKills += 2;
                }
                else if (aiNumber != NotAvailable)
                {
                    TotalSpearFearCastleKills++;
                }
                break;
            case 1:
                // .. Cannonfear Castel Stat
                if (aiNumber == 2)
                {
                    TotalCannonKaboomCastelKills += 2;
                }
                else if (aiNumber != NotAvailable)
                {
                    TotalCannonKaboomCastelKills++;
                }
                break;
            case 2:
                // .. Dragonfear Castel Stat
                if (aiNumber == 2)
                {
                    TotalDragonBurpCastelKills += 2;
                }
                else if (aiNumber != NotAvailable)
                {
                    TotalDragonBurpCastelKills++;
                }
                break;
        }

        switch (aiNumber)
        {
            // .. Wave Survived
            case NotAvailable:
                {
                    numberOfWaveSurvivedInSingleRun++;

                    if (numberOfWaveSurvivedInSingleRun > HighestWaveReachedAllCastel)
                    {
                        HighestWaveReachedAllCastel = numberOfWaveSurvivedInSingleRun;
                    }
                }
                break;
            // .. Spearmen Killed
            case 0:
            case 1:
                {
                    {
                        TotalSpearMenKillsAllCastel++;
                    }
                }
                break;
            // .. Arrowdodge
            case 2:
                {
                    {
                        TotalArrowDodgeAllCastel += 2;
                    }
                }
                break;
            // .. Cannoneer Killed
            case 3:
            case 4:
                {
                    {
                        TotalCannoneerKillsAllCastel++;
                    }
                }
                break;
            // .. Dragon killed
            case 5:
                {
                    {
                        TotalDragonKillsAllCastel++;
                        numberOfDragonKilledInSingleRun++;

                        if (numberOfDragonKilledInSingleRun > HighestDragonKillsInSingleRun)
                        {
                            HighestDragonKillsInSingleRun = numberOfDragonKilledInSingleRun;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Chooses the castle from the total completed count, split into bands 0–5, 6–11 and 12–17;
    /// false looks one mission back, at the one just finished. Example: SpearFear 6 and
    /// CannonKaboom 2 give CannonKaboom[2] when true and CannonKaboom[1] when false, while
    /// SpearFear 6 and CannonKaboom 0 with false give SpearFear[5].
    /// </summary>
    public int GetCurrentMissionEnergyPoints(bool isCurrentMission)
    {
        int returnVal = 0;
        int nonCurrentMissionFactor = 0;

        int totalMissionCompleted = SpearFearCurrentMisssion + CannonKaboomCurrentMisssion + DragonBurpCurrentMisssion;

        if (!isCurrentMission)
        {
            totalMissionCompleted -= 1;
            nonCurrentMissionFactor = 1;
        }

        int spearFearAndCannonKaboomCount = CannonKaboom.Length + SpearFear.Length;
        int allCastlesMissionCount = DragonBurp.Length + CannonKaboom.Length + SpearFear.Length;
        // With zero missions completed and false, the index becomes -1 and the lookup throws. At
        // 18 missions completed and true it returns 0.
        if (totalMissionCompleted < SpearFear.Length)
            returnVal = SpearFear[SpearFearCurrentMisssion - nonCurrentMissionFactor].energyPoint;
        else if (totalMissionCompleted >= SpearFear.Length && totalMissionCompleted < spearFearAndCannonKaboomCount)
            returnVal = CannonKaboom[CannonKaboomCurrentMisssion - nonCurrentMissionFactor].energyPoint;
        else if (totalMissionCompleted >= spearFearAndCannonKaboomCount && totalMissionCompleted < allCastlesMissionCount)
            returnVal = DragonBurp[DragonBurpCurrentMisssion - nonCurrentMissionFactor].energyPoint;
        
        return returnVal;
    }

    /// <summary>
    /// Clears the per-run counters and MissionValue; the persistent totals and the run counters
    /// SetStatistics uses for records are left unchanged.
    /// </summary>
    public void ResetSingleRunVariables()
    {
        singleRunSpearMan = 0;
        singleRunCannonier = 0;
        singleRunDragon= 0;
        singleRunAll = 0;
        waveSurviveCounter = 0;
        MissionValue = 0;
    }
}
