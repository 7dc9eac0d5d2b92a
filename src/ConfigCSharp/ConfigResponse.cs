/*
 * Receives a storage query result as a callback and saves the first returned JSON document to
 * ServerData.txt. It then reads that file back and spreads its balance values into static fields
 * of the energy, reward, AI, mission, achievement and level systems. A failed query makes
 * ServerDataHandler load offline data instead. ReadDataFromText can also run on its own, since it
 * first copies the bundled ServerData resource when no saved file exists. The ad config check and
 * the analytics start run only after parsing finishes, inside the same try block.
 */
using UnityEngine;
using System.Collections;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System.IO;
using System;
using System.Collections.Generic;
using MiniJSON;

namespace ConfigCSharp
{
	public class ConfigResponse : App42CallBack {
		/// <summary>
		/// Set to the callback's object text or exception text, and returned by getResult; stays
		/// empty until a callback runs.
		/// </summary>
		string result = string.Empty;
		/// <summary>
		/// When true, a successful read starts the analytics session with the ID just parsed from
		/// CONFIG_FILE.
		/// </summary>
		public bool initFlurryAnalytics = true;
		
		public ConfigResponse() { 
		}
		
		/// <summary>
		/// Only Storage results are saved, and only the first document in the list is used. An
		/// empty document list throws at index 0.
		/// </summary>
		public void OnSuccess(object obj) {
			result = obj.ToString();
			if (obj is Storage) {
				Storage storageObj = (Storage)obj;
				IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();
				
				WriteDataIntoText(jsonDocList[0].GetJsonDoc());
			}
		}
		
		public void WriteDataIntoText(string fileData){
			// Overwrites the saved file each time, then reads it back, so downloaded data takes
			// the same path as offline data.
			StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/ServerData.txt"); writer.WriteLine(fileData);
			writer.Close();
			ReadDataFromText();
		}
		
		public void ReadDataFromText() {
			// With no saved copy, the bundled ServerData resource is written to the file first so
			// the read below has something to open.
			if(!ServerDataHandler.instance.IsFileExists("ServerData")) {
				TextAsset bindata = Resources.Load ("ServerData") as TextAsset;
				if (bindata == null) {
					bindata = Resources.Load ("ServerData") as TextAsset;
				}
				StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/ServerData.txt"); writer.WriteLine(bindata.text);
				writer.Close();
			}
			
			try
			{
				// Appends a marker after each step, so the counter's text shows how far the read
				// got before any exception.
				ServerDataHandler.reachedCounter += "23 ";
				StreamReader reader = new StreamReader(Application.persistentDataPath + "/ServerData.txt");
				ServerDataHandler.reachedCounter += "24 ";
				string jsonString = reader.ReadToEnd();
				ServerDataHandler.reachedCounter += "25 ";
				reader.Close();
				ServerDataHandler.reachedCounter += "26 ";
				ParseGameDataResult(jsonString);
				ServerDataHandler.reachedCounter += "27 ";
				// Reached only if parsing threw nothing.
				ServerDataHandler.instance.checkToDownloadAdConfig();
				if(initFlurryAnalytics) {
					FlurryClass.StartFlurrySession(Global.flurryID);
				}
			} catch (Exception e) {
				ServerDataHandler.reachedCounter += "EXEC ";
				Debug.Log("Error: " + e.Message);
			}
		}
		
		public void ParseGameDataResult(string jsonString){
			// Every section key must exist in the document. Indexing the dictionary throws for a
			// missing key, and the null checks below only catch keys present with a null value.
			Dictionary<string,object> JSON =  Json.Deserialize(jsonString) as Dictionary<string, object>;
			string MyStringToShow = Json.Serialize(JSON);
			
			// Lists start empty, so the arrays sized from them below get length zero when a
			// section is null.
			List<object> achievements = new List<object>();
			List<object> config_file = new List<object>();
			List<object> location_unlock = new List<object>();
			List<object> missions = new List<object>();
			List<object> progression = new List<object>();
			List<object> dragon = new List<object>();
			List<object> invite = new List<object>();
			List<object> energy = new List<object>();
			List<object> daily_reward = new List<object>();
			List<object> iap = new List<object>();
			List<object> enemy_score = new List<object>();
			
			// The as-cast gives null when the section is not a JSON array.
			if(JSON["ACHIEVEMENTS"] != null) {
				achievements = JSON["ACHIEVEMENTS"] as List<object>;
			}
			
			if(JSON["CONFIG_FILE"] != null) {
				config_file = JSON["CONFIG_FILE"] as List<object>;
			}
			
			if(JSON["LOCATION_UNLOCK"] != null) {
				location_unlock = JSON["LOCATION_UNLOCK"] as List<object>;
			}
			
			if(JSON["MISSIONS"] != null) {
				missions = JSON["MISSIONS"] as List<object>;
			}
			
			if(JSON["PROGRESSION"] != null) {
				progression = JSON["PROGRESSION"] as List<object>;
			}
			
			if(JSON["DRAGON"] != null) {
				dragon = JSON["DRAGON"] as List<object>;
			}
			
			if(JSON["INVITE"] != null) {
				invite = JSON["INVITE"] as List<object>;
			}
			
			if(JSON["ENERGY"] != null) {
				energy = JSON["ENERGY"] as List<object>;
			}
			
			if(JSON["DAILY REWARD"] != null) {
				daily_reward = JSON["DAILY REWARD"] as List<object>;
			}
			
			if(JSON["IAP"] != null) {
				iap = JSON["IAP"] as List<object>;
			}
			
			if(JSON["ENEMY SCORE"] != null) {
				enemy_score = JSON["ENEMY SCORE"] as List<object>;
			}
			
			// Values go through ToString and int.Parse, so 5 and "5" both work, while 2.5 throws a
			// FormatException that ends the whole parse.
			if(JSON["INVITE"] != null) {
				foreach(object invi in invite) {
					Dictionary<string, object> inviteDict = invi as Dictionary<string, object>;
					foreach (KeyValuePair<string, object> entry1 in inviteDict) {
						switch(entry1.Key) {
						case "invite_friend_count":
							EnergySystem.numberOfFriendInviteForReward = int.Parse(entry1.Value.ToString());
							break;
							
						case "invite_friends_reward":
							EnergySystem.fbInviteEP = int.Parse (entry1.Value.ToString());
							break;
							
						default:
							break;
						}
					}
				}
			}
			
			if(JSON["ENERGY"] != null) {
				// Each entry is a dictionary; if several entries carry the same key, the last one
				// wins.
				foreach(object enee in energy) {
					Dictionary<string, object> energyDict = enee as Dictionary<string, object>;
					foreach (KeyValuePair<string, object> entry1 in energyDict) {
						switch(entry1.Key) {
						case "gplay_login_bonus":
							EnergySystem.googlPlayLoginEP = int.Parse (entry1.Value.ToString());
							break;
							
						case "max_energy":
							EnergySystem.maxRegeneratingEnergyPoints = int.Parse (entry1.Value.ToString());
							break;
							
						case "depletion_value":
							EnergySystem.deleteEPPerRun = int.Parse (entry1.Value.ToString());
							break;
							
						case "fb_login_bonus":
							EnergySystem.fbLoginEP = int.Parse (entry1.Value.ToString());
							break;
							
						case "default_energy":
							EnergySystem.defaultEPValue = int.Parse (entry1.Value.ToString());
							break;
							
						case "regen_rate":
							EnergySystem.regenerationRate = int.Parse (entry1.Value.ToString());
							break;
							
						case "notification_condition":
							EnergySystem.notificationCondition = int.Parse (entry1.Value.ToString());
							break;
							
						case "ad_reward":
							EnergySystem.watchAdsFreeLifeEP = int.Parse (entry1.Value.ToString());
							break;
							
						case "regen_time":
							EnergySystem.regenerationTimePerEP = int.Parse (entry1.Value.ToString());
							break;
							
						default:
							break;
						}
					}
				}
			}
			
			// Position in the list, not the "day" field, decides the slot. The third entry fills
			// element 2, and an entry without daily_reward leaves its slot at 0.
			DailyRewardSystem.dailyRewardEnergyPoints = new int[daily_reward.Count];
			int daily_reward_index = 0;
			if(JSON["DAILY REWARD"] != null) {
				foreach(object dai in daily_reward) {
					Dictionary<string, object> dailyDict = dai as Dictionary<string, object>;
					foreach (KeyValuePair<string, object> entry1 in dailyDict) {
						switch(entry1.Key) {
						case "daily_reward":
							DailyRewardSystem.dailyRewardEnergyPoints[daily_reward_index] = int.Parse (entry1.Value.ToString());
							break;
							
						case "day":
							break;
							
						default:
							break;
						}
					}
					
					daily_reward_index += 1;
				}
			}
			
			// Each row is one pack: column 0 holds the energy count, and column 1 holds "$ " plus
			// the IAP ID. For example, count 50 and ID pack1 give {"50", "$ pack1"}.
			Global.energyPackValue = new string[iap.Count, 2];
			int iap_index = 0;
			if(JSON["IAP"] != null) {
				foreach(object ii in iap) {
					
					Dictionary<string, object> iapDict = ii as Dictionary<string, object>;
					foreach (KeyValuePair<string, object> entry1 in iapDict) {
						switch(entry1.Key) {
						case "energy_IAP_ID":
							Global.energyPackValue[iap_index, 1] = "$ " + entry1.Value;
							break;
							
						case "energy_count":
							Global.energyPackValue[iap_index, 0] = entry1.Value.ToString ();
							break;
							
						case "energy_pack":
							break;
							
						default:
							break;
						}
					}
					
					iap_index += 1;
				}
			}
			
			// Scores are plain ints per enemy type; a later entry overrides an earlier one.
			if(JSON["ENEMY SCORE"] != null) {
				foreach(object iS in enemy_score) {
					Dictionary<string, object> enemyDict = iS as Dictionary<string, object>;
					foreach (KeyValuePair<string, object> entry1 in enemyDict) {
						switch(entry1.Key) {
						case "Crossbowman_score":
							AIHandler.crossbowmanScore = int.Parse (entry1.Value.ToString());
							break;
							
						case "Spearman_score":
							AIHandler.spearmanScore = int.Parse (entry1.Value.ToString());
							break;
							
						case "Cannoneer_score":
							AIHandler.cannoneerScore = int.Parse (entry1.Value.ToString());
							break;
							
						case "Dragon_score":
							AIHandler.dragonScore = int.Parse (entry1.Value.ToString());
							break;
							
						default:
							break;
						}
					}
				}
			}
			
			
			// Unlock values are stored by entry order; the achievement number and description are
			// ignored.
			AchievementManager.achievementUnlockValue = new int[achievements.Count];
			int achievment_index = 0;
			if(JSON["ACHIEVEMENTS"] != null) {
				foreach(object ace in achievements) {
					Dictionary<string, object> nestedDict = ace as Dictionary<string, object>;
					foreach (KeyValuePair<string, object> entry1 in nestedDict) {
						switch(entry1.Key) {
						case "Achievement_Value":
							AchievementManager.achievementUnlockValue[achievment_index] = int.Parse (entry1.Value.ToString());
							break;
							
						case "Achievement_Description":
							break;
							
						case "Achievement_No":
							break;
							
						default:
							break;
						}
					}
					
					achievment_index += 1;
				}
			}
			
			
			// Only Flurry_ID is kept; it must be set here before ReadDataFromText starts analytics
			// with it.
			if(JSON["CONFIG_FILE"] != null) {
				foreach(object con in config_file) {
					Dictionary<string, object> configDict = con as Dictionary<string, object>;
					foreach (KeyValuePair<string, object> entry1 in configDict) {
						switch(entry1.Key) {
						case "Apk_version":
							break;
							
						case "Bucket":
							break;
							
						case "Flurry_ID":
							Global.flurryID = entry1.Value.ToString();
							break;
							
						case "Game_Name":
							break;
							
						default:
							break;
						}
					}
				}
			}
			
			// j starts at -1, so the first location sets nothing, and entry k (from 1) writes slot
			// k-1 of a Count-1 array. An empty LOCATION_UNLOCK list asks for length -1, which
			// throws.
			int j = -1;
			LevelSelection.minLevelScore = new float[location_unlock.Count-1];
			if(JSON["LOCATION_UNLOCK"] != null) {
				foreach(object lck in location_unlock) {
					Dictionary<string, object> locationDict = lck as Dictionary<string, object>;
					foreach (KeyValuePair<string, object> entry1 in locationDict) {
						switch(entry1.Key) {
						case "Location_No":
							break;
							
						case "Location_Name":
							break;
							
						case "HighScore_Req":
							if(j != -1) {
								// With cheats on, thresholds become 20, 40, 60 and so on; for
								// example j=2 gives 60.
								if(Global.isCheatEnabled) {
									LevelSelection.minLevelScore[j] = 20 * (j+1);
								} else {
									LevelSelection.minLevelScore[j] = int.Parse(entry1.Value.ToString());
								}
							}
							break;
							
						case "IAP_ID":
							break;
							
						default:
							break;
						}
					}
					
					j++;
				}
			}
			
			
			
			// mission_value and mission_ep live outside the loop, so an entry missing one of them
			// reuses the previous entry's value.
			MissionData[] missionValue = new MissionData[missions.Count];
			int missionOut_index = 0;
			int mission_value = 0;
			int mission_ep = 0;
			if(JSON["MISSIONS"] != null) {
				foreach(object mis in missions) {
					Dictionary<string,object> missionDict = mis as Dictionary<string, object>;
					
					foreach (KeyValuePair<string,object> entry1 in missionDict) {
						switch(entry1.Key) {
						case "Mission_No":
							break;
							
						case "Mission_Location":
							break;
							
						case "Mission_Value":
							mission_value = int.Parse(entry1.Value.ToString());
							break;
							
						case "Mission_EP":
							mission_ep = int.Parse (entry1.Value.ToString());
							break;
							
						case "Req_Rank":
							break;
							
						case "Unlock_Rank":
							break;
							
						default:
							break;	
						}
						
					}
					
					// With cheats on, every mission target becomes 2, whatever the sheet says.
					if(Global.isCheatEnabled) {
						mission_value = 2;
					}
					
					missionValue[missionOut_index] = new MissionData(mission_value, mission_ep);
					missionOut_index += 1;
				}
			}
			
			int m_index = 0;
			int mission_index = 0;
			// Missions fill SpearFear, then CannonKaboom, then DragonBurp in list order.
			// mission_index restarts at 0 every Length/3 items. With 9 missions and arrays of 3:
			// items 0-2 go to SpearFear, items 3-5 to CannonKaboom, and items 6-8 to DragonBurp.
			// Between one and two missions makes Length/3 zero, and the modulo then throws.
			for(int q = 0; q < missionValue.Length; q++) {
				if(q < MissionHandler.SpearFear.Length) {
					MissionHandler.SpearFear[mission_index] = new MissionData(missionValue[q].values, missionValue[q].energyPoint);
				}else if(q < MissionHandler.CannonKaboom.Length + MissionHandler.SpearFear.Length) {
					MissionHandler.CannonKaboom[mission_index] = new MissionData(missionValue[q].values, missionValue[q].energyPoint);
				}else if(q < MissionHandler.DragonBurp.Length + MissionHandler.CannonKaboom.Length + MissionHandler.SpearFear.Length) {
					MissionHandler.DragonBurp[mission_index] = new MissionData(missionValue[q].values, missionValue[q].energyPoint);
				}
				
				mission_index += 1;
				
				if(mission_index%(missionValue.Length/3) == 0) {
					mission_index = 0;
				}
			}
			
			// All eight wave arrays share one index, which is the entry's position in PROGRESSION.
			AIHandler.maxEnemies_Array = new int[progression.Count];
			AIHandler.spear_speed_Array = new float[progression.Count];
			AIHandler.bombSpeedArray = new float[progression.Count];
			AIHandler.fireBallSpeedArray = new float[progression.Count];
			AIHandler.wave_SpeedUp_Array = new bool[progression.Count];
			AIHandler.character_AnimSpeed_Array = new float[progression.Count];
			AIHandler.death_AnimSpeed_Array = new float[progression.Count];
			AIHandler.enemy_AnimSpeed_Array = new float[progression.Count];
			
			int progression_index = 0;
			if(JSON["PROGRESSION"] != null) {
				foreach(object prog in progression) {
					Dictionary<string,object> progressionDict = prog as Dictionary<string, object>;
					
					foreach (KeyValuePair<string,object> entry1 in progressionDict) {
						switch(entry1.Key) {
						case "Waves":
							break;
							
						case "No_Of_Enemies":
							AIHandler.maxEnemies_Array[progression_index] = int.Parse (entry1.Value.ToString());
							break;
							
						case "Spearmen_Speed_In_Units":
							AIHandler.spear_speed_Array[progression_index] = float.Parse (entry1.Value.ToString());
							break;
							
						case "Cannoneer_Projectile_Speed":
							AIHandler.bombSpeedArray[progression_index] = float.Parse (entry1.Value.ToString());
							break;
							
						case "Dragon_Fireball_Speed_In_Units":
							AIHandler.fireBallSpeedArray[progression_index] = float.Parse (entry1.Value.ToString());
							break;
							
						case "SpeedUP_Tag":
							// bool.Parse accepts "True" or "true", which is what a JSON boolean's
							// ToString gives.
							AIHandler.wave_SpeedUp_Array[progression_index] = bool.Parse (entry1.Value.ToString());
							break;
							
						case "death_AnimSpeed_Array":
							AIHandler.death_AnimSpeed_Array[progression_index] = float.Parse (entry1.Value.ToString());
							break;
							
						case "character_AnimSpeed_Array":
							AIHandler.character_AnimSpeed_Array[progression_index] = float.Parse (entry1.Value.ToString());
							break;
							
						case "enemy_AnimSpeed_Array":
							AIHandler.enemy_AnimSpeed_Array[progression_index] = float.Parse (entry1.Value.ToString());
							break;
							
						default:
							break;	
						}
						
					}
					
					progression_index += 1;
				}
			}
			
			// Dragon values are single ints; Dragon_Count is read past.
			if(JSON["DRAGON"] != null) {
				foreach(object dra in dragon) {
					Dictionary<string,object> dragonDict = dra as Dictionary<string, object>;
					
					foreach (KeyValuePair<string,object> entry1 in dragonDict) {
						switch(entry1.Key) {
						case "Dragon_Count":
							break;
							
						case "DragonBase_HP":
							AIHandler.dragonBaseHP = int.Parse (entry1.Value.ToString());
							break;
							
						case "Increment_HP":
							AIHandler.dragonHealthIncrementHP = int.Parse (entry1.Value.ToString());
							break;
							
						case "Max_HP":
							AIHandler.maxDragonHP = int.Parse (entry1.Value.ToString());
							break;
							
						case "Dragon_SpawnInterval":
							AIHandler.dragonSpawninterval = int.Parse (entry1.Value.ToString());
							break;
							
						default:
							break;	
						}
						
					}
				}
			}
			
			// Reached only when every section parsed without an exception.
			ServerDataHandler.progressCounter = 8f;
		}
		
		/// <summary>
		/// Keeps the exception text for getResult and hands over to the offline data loader.
		/// </summary>
		public void OnException(Exception e) {
			result = e.ToString();
			ServerDataHandler.instance.CallLoadOfflineGameData();
		}
		
		public string getResult() {
			return result;
		}
	}
}
