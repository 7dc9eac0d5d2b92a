/*
 * Provides the strings and live values for analytics events. EventName holds the event names, and
 * Param1 through Param10 each feed one positional argument after the name, as the SendGenericEvent
 * calls in FacebookManger show, so a property of ParamN belongs in slot N. Most getters read game
 * or device state at the moment they are called, from Global, MissionHandler, AIHandler,
 * SystemInfo or Screen. Most getters also write their key into their class's static
 * parameterPassed, so that field names whichever property of the class was read last. Slots with
 * nothing to send take the class's EMPTY field, which is null.
 */
using UnityEngine;
using System;

//Class created for providing event names
[Serializable]
public class EventName
{
	//FTUE EVENTS
	public static string Ftue_Funnel_Game_Load = "ftue_funnel_game_load";
	/// <summary>
	/// Each value is a snake_case identifier passed as the first argument of SendGenericEvent; the
	/// fields are static but neither const nor readonly, so any code can reassign them and every
	/// later event would carry the new text.
	/// </summary>
	public static string Ftue_Funnel_Gplaylogin_Pitch_Login = "ftue_funnel_gplaylogin_pitch_login";
	public static string Ftue_Funnel_Progressionscreen_Load = "ftue_funnel_progressionscreen_load";
	public static string Ftue_Funnel_Progressionscreen_Location_Tapped = "ftue_funnel_progressionscreen_location_tapped";
	public static string Ftue_Funnel_Retry_Tapped = "ftue_funnel_retry_tapped";

	//GAMEPLAY EVENTS
	public static string Game_Start = "game_start";
	public static string Game_Restart = "game_restart";
	public static string Game_Revive = "game_revive";
	public static string Game_Pause = "game_pause";
	public static string Game_Over = "game_over";

	//VIRAL EVENTS
	public static string Viral_Fb_Login = "viral_fb_login";
	public static string Viral_Intent_Share = "viral_intent_share";

	//ADS
	public static string Ads_Incentvid_Start = "ads_incentvid_start";
	public static string Ads_Incentvid_Start_Render = "ads_incentvid_start_render";
	public static string Ads_Incentvid_End = "ads_incentvid_end";

	//NOTIFICATIONS
	public static string Notif_Gamelaunch = "notif_gamelaunch";

	//PROGRESSION EVENTS
	public static string Progression_Location_Unlocked = "progression_location_unlocked";
	public static string Progression_Highscore_Beaten = "progression_highscore_beaten";
	public static string Progression_Newitem_Found = "progression_newitem_found";
	public static string Progression_Mission_Start = "progression_mission_start";
	public static string Progression_Mission_Completed = "progression_mission_completed";
	public static string Progression_Achievement_Unlocked = "progression_achievement_unlocked";
	public static string Progression_Rank_Unlocked = "progression_rank_unlocked";

	//MISC EVENTS
	public static string Misc_Ratingpitch_Shown = "misc_ratingpitch_shown";
	public static string Misc_Ratinggate_Rated = "misc_ratinggate_rated";
	public static string Misc_Nointernet = "misc_nointernet";

	//IAP
	public static string Iap_Funnel_Start = "iap_funnel_start";
	public static string Iap_Funnel_Complete = "iap_funnel_complete";

	//PERFORMANCE
	public static string Performance_Gameplay_Over = "performance_gameplay_over";

	//FB FRIEND INVITE
	public static string Fb_Invite_Complete = "fb_invite_complete";
	public static string Fb_Invite_Accepted = "fb_invite_accepted";

	//CONVERSION EVENT
	public static string Pitch_Revive_Social_High_Score = "pitch_revive_social_high_score";
	public static string Pitch_Revive_Social_High_Score_Cta_Tapped_Conversion_Success = "pitch_revive_social_high_score_cta_tapped_conversion_success";
	public static string Pitch_Revive_Self_High_Score = "pitch_revive_self_high_score";
	public static string Pitch_Revive_Self_High_Score_Cta_Tapped_Conversion_Success = "pitch_revive_self_high_score_cta_tapped_conversion_success";
	public static string Pitch_Revive_Beat_Mission = "pitch_revive_beat_mission";
	public static string Pitch_Revive_Beat_Mission_Cta_tapped_Conversion_Success = "pitch_revive_beat_mission_cta_tapped_conversion_success";
	public static string Game_End_Friend_Leaderboard_Shown = "game_end_friend_leaderboard_shown";
	public static string Game_End_Global_Leaderboard_Shown = "game_end_global_leaderboard_shown";

	public static string Session_Started = "session_started";
}

//Class created for providing parameter passed with event
[Serializable]
public class Param1
{
	/// <summary>
	/// Starts as the udid key so it holds a key before any getter runs; AcquisitionSource
	/// overwrites it, and UDID writes it back on each read.
	/// </summary>
	public static string parameterPassed = "udid";	
	/// <summary>
	/// Every event sent in FacebookManger puts this in slot one, so it is read far more often than
	/// AcquisitionSource.
	/// </summary>
	public static string UDID
	{
		get
		{
			parameterPassed = "udid";
			return SystemInfo.deviceUniqueIdentifier;
		}
	}
	
	//acq source	
	public static string EMPTY ;	
	/// <summary>
	/// Reads acquisitionSource from AndroidNative.instance on each call, so the value is whatever
	/// that object holds when the event is built.
	/// </summary>
	public static string AcquisitionSource
	{
		get
		{
			parameterPassed = "acquisition_source";
			return AndroidNative.instance.acquisitionSource;
		}
	}
}

[Serializable]
public class Param2
{
	/// <summary>
	/// Starts as the session_count key; Medium switches it to medium and SessionCount switches it
	/// back.
	/// </summary>
	public static string parameterPassed = "session_count";
	public static int SessionCount 
	{
		get
		{               
			parameterPassed = "session_count";
			// An int; the call sites turn it into text with ToString before passing it on.
			return Global.SessionCount; //int
		}
	}
	
	//medium
	public static string EMPTY ;
	
	public static string Medium 
	{
		get
		{               
			parameterPassed = "medium";
			return AndroidNative.instance.medium; 
		}
	}
}

[Serializable]
public class Param3
{
	/// <summary>
	/// Param3 has no parameterPassed, so its property carries no key here; EMPTY is null
	/// explicitly, as the other classes' EMPTY fields are by default.
	/// </summary>
	public static string EMPTY = null;
	public static float LifeTimeSessionTime
	{
		get
		{
			// Adds the stored lifetime total to the seconds since this launch, so the result grows
			// during play; for example a stored 300 and 42.5 seconds of realtime give 342.5.
			// realtimeSinceStartup keeps counting while the game is paused, unlike scaled time.
			return Global.lifeTimeSession + Time.realtimeSinceStartup; //float
		}
	}

}

[Serializable]
public class Param4
{
	public static string EMPTY = null;
	public static float CurrentSessionTime
	{
		get
		{
			// Seconds since the application started, used as the length of the current session;
			// only a restart of the app brings it back to zero.
			return Time.realtimeSinceStartup; //float
		}
	}
}

[Serializable]
public class Param5
{
	public static string EMPTY ;
	
	/// <summary>
	/// From Param5 on, parameterPassed starts as an empty string and holds no key until one of the
	/// class's getters runs.
	/// </summary>
	public static string parameterPassed = string.Empty;
	public static string DeviceName  
	{
		get
		{               
			parameterPassed = "device_name";
			return SystemInfo.deviceName;   //string
		}
	}

	public static int LocationNumber  
	{
		get
		{               
			parameterPassed = "location_number";
			// levelID counts from zero while the reported number counts from one, so levelID 0 is
			// sent as location 1.
			return Global.levelID + 1;       //int
		}
	}

	public static float DelaySinceHelpDisplay  
	{
		get
		{               
			parameterPassed = "delay_since_help_display";
			// tutorialDuration is read through the AIHandler type itself, not through
			// AIHandler.instance as CurrentWave and Chosen_Conversion do.
			return AIHandler.tutorialDuration;       
		}
	}

	public static int PlayerScore  
	{
		get
		{               
			parameterPassed = "player_score";
			// The score of the current run, the same value Param8.LastScore and
			// Param8.CurrentScore return.
			return Global.currentScore;       //int
		}
	}

	public static string SourceScreen  
	{
		get
		{               
			parameterPassed = "source_screen";
			// Callers assign sourceScreen before building the event, as showNoInternetPopup and
			// OnClickFBLogin do, so this reports whatever was assigned last.
			return Global.sourceScreen;       //string
		}
	}

	public static int TopScore  
	{
		get
		{               
			parameterPassed = "top_score";

			// levelsUnlocked[k] means location k + 1 is open, so the count of its set slots is the
			// index of the furthest open location. For example, both slots set read
			// levelHighestScore[2].
			int count = 0;
			for(int i = 0; i< Global.levelsUnlocked.Length; i++)
			{
				if(Global.levelsUnlocked[i])
				{
					count++;
				}
			}

			return Global.levelHighestScore[count];       //int
		}
	}

	public static string AdType  
	{
		get
		{               
			parameterPassed = "ad_type";
			// This getter and MediationNetWork return fixed text, so every event reports the same
			// ad type and network whatever actually ran.
			return "Interstial";
		}
	}

	public static string MediationNetWork  
	{
		get
		{               
			parameterPassed = "mediation_network";
			return "heyzap";
		}
	}

	public static string NetworkType  
	{
		get
		{               
			parameterPassed = "network_type";
			return Global.networkType;       ////string
		}
	}


	public static string CurrentScreen  
	{
		get
		{               
			parameterPassed = "current_screen";
			return Global.currentScreen;       //string
		}
	}

	public static string MinFPS  
	{
		get
		{               
			parameterPassed = "min_fps";
			// minFPS is turned into text here, unlike the int getters, whose callers call ToString
			// themselves.
			return Global.minFPS.ToString();       //Global.minFPS
		}
	}

	public static string CurrentEnergy  
	{
		get
		{               
			parameterPassed = "current_energy";
			// Reads the EnergySystem singleton, so that object must exist when the event is built.
			return EnergySystem.instance.EnergyPoints.ToString();
		}
	}

	public static string FbFriendCount  
	{
		get
		{               
			parameterPassed = "fb_friend_count";
			// Adds the static invite counter kept by FacebookManger to the stored Global count;
			// for example 2 invited now and 3 stored give 5, sent as text.
			return (FacebookManger.numberOfFriendsInvited + Global.fbFriendInviteCount).ToString();
		}
	}
}

[Serializable]
public class Param6
{
	public static string EMPTY ;
	
	public static string parameterPassed = string.Empty;
	public static string SystemMemorySize  
	{
		get
		{               
			parameterPassed = "sys_memory_size";
			// Unity reports systemMemorySize in megabytes; it is sent as text.
			return SystemInfo.systemMemorySize.ToString();   //string
		}
	}

	public static int UnlockedTill  
	{
		get
		{               
			parameterPassed = "unlocked_till";
			// The furthest open location, one-based: the first plus each unlocked slot.
			int count = 0;
			for(int i = 0; i< Global.levelsUnlocked.Length; i++)
			{
				if(Global.levelsUnlocked[i])
				{
					count++;
				}
			}
			// For example, two set slots give 3.
			return count + 1;       //int
		}
	}

	public static string AdDisplayDuration  
	{
		get
		{               
			parameterPassed = "ad_display_duration";
			return "unknown";       //value by the sdk
		}
	}

	public static string NetworkType  
	{
		get
		{               
			parameterPassed = "network_type";
			return Global.networkType;       //string
		}
	}

	public static string SourceScreen  
	{
		get
		{               
			parameterPassed = "source_screen";
			return Global.sourceScreen;       //String"
		}
	}

	public static string Button  
	{
		get
		{               
			parameterPassed = "button";
			// buttonClicked is whatever name was last stored in Global; nothing here ties it to
			// the current event.
			return Global.buttonClicked;       //button name
		}
	}

	public static string CurrentScreen 
	{
		get
		{               
			parameterPassed = "current_screen";
			return Global.currentScreen;       //string
		}
	}



	public static string DeathType  
	{
		get
		{   
			
			string str = string.Empty;
			// Turns the internal death names from AIHandler into report labels; Bottom_Spear is
			// reported as double_crossbow and the two bomb cases as cannoneers. Any other name,
			// including null, matches no case and returns an empty string.
			switch(AIHandler.DeathType)
			{                
				
			case "Right_Spear":
				str = "right_spear";
				break;
				
			case "Left_Spear":
				str = "left_spear";
				break;
				
			case "Bottom_Spear":
				str = "double_crossbow";
				break;
				
			case "Right_Bomb":
				str = "right_cannoneer";
				break;
				
			case "Left_Bomb":
				str = "left_cannoneer";
				break;
				
			case "Dragon":
				str = "dragon_fireball";
				break;
				
				
			}
			
			parameterPassed = "death_type";
			return str;       //String
		}
	}

	public static string MaxFPS  
	{
		get
		{               
			parameterPassed = "max_fps";
			return Global.maxFPS.ToString();       //Global.maxFPS
		}
	}

	public static string FbFriendCount  
	{
		get
		{               
			parameterPassed = "fb_friend_count";
			// Same sum as Param5.FbFriendCount, so either slot reports the same friend count.
			return (FacebookManger.numberOfFriendsInvited + Global.fbFriendInviteCount).ToString();
		}
	}

}

[Serializable]
public class Param7
{
	public static string EMPTY ;
	
	public static string parameterPassed = string.Empty;
	/// <summary>
	/// The quotient is computed in ints and only then widened to float, so a total of 590 over 11
	/// samples returns 53 and drops the fraction.
	/// </summary>
	public static float AvgFPS
	{
		get
		{               
			parameterPassed = "avg_fps";
			// Both totals are ints, so this is integer division, and a zero fpsCounter throws a
			// divide error.
			return Global.totalFPS / Global.fpsCounter;
		}
	}
	
	public static string ScreenResolutionX  
	{
		get
		{               
			parameterPassed = "screen_resolution_x";
			// Screen.width is read in pixels at the time of the call, so a resolution or
			// orientation change shows up in the next event.
			return Screen.width.ToString();
		}
	}

	public static int LocationNumber  
	{
		get
		{               
			parameterPassed = "location_number";
			return Global.levelID + 1;       //int
		}
	}

	public static string AdDisplayDelay  
	{
		get
		{               
			parameterPassed = "ad_display_delay";
			return "unkown";
		}
	}

	
	public static string Chosen_Conversion  
	{
		get
		{   
			
			string str = string.Empty;
			// Reads the showIAPRevive flag of the AIHandler singleton: true reports iap, false
			// reports ad, and there is no third outcome.
			if(AIHandler.instance.showIAPRevive)
			{
				str = "iap";
			}
			else
			{
				str = "ad";
			}
			
			parameterPassed = "chosen_conversion";
			return str;
		}
	}

}

[Serializable]
public class Param8
{
	public static string EMPTY ;
	
	public static string parameterPassed = string.Empty;
	public static string ScreenResolutionY  
	{
		get
		{               
			parameterPassed = "screen_resolution_y";
			return Screen.height.ToString();
		}
	}

	/// <summary>
	/// LastScore and CurrentScore both return Global.currentScore; only the key written to
	/// parameterPassed differs.
	/// </summary>
	public static int LastScore  
	{
		get
		{               
			parameterPassed = "last_score";
			return Global.currentScore;       //int
		}
	}

	public static int CurrentScore  
	{
		get
		{               
			parameterPassed = "current_score";
			return Global.currentScore;       //int
		}
	}

	public static string NetworkType  
	{
		get
		{               
			parameterPassed = "network_type";
			return Global.networkType;       //string
		}
	}

	public static string Precached  
	{
		get
		{               
			parameterPassed = "precached";
			return "unkown";       
		}
	}

	public static string MissionID  
	{
		get
		{             

			// The three per-category mission counters are summed into one running mission index;
			// for example 2, 1 and 1 give 4, which maps to mission05_gladiator.
			int totalEnteredCount = MissionHandler.instance.SpearFearCurrentMisssion + MissionHandler.instance.CannonKaboomCurrentMisssion + 
				MissionHandler.instance.DragonBurpCurrentMisssion;

			string str = string.Empty;
			// Cases 0 to 17 group three missions under each rank word; a total outside that range
			// matches no case and returns an empty string.
			switch(totalEnteredCount)
			{
			case 0:
				str = "mission01_neophyte";
				break;
				
			case 1:
				str = "mission02_neophyte";
				break;
				
			case 2:
				str = "mission03_neophyte";
				break;	
				
			case 3:
				str = "mission04_gladiator";
				break;
				
			case 4:
				str = "mission05_gladiator";
				break;
				
			case 5:
				str = "mission06_gladiator";
				break;
				
			case 6:
				str = "mission07_legionnaire";
				break;
				
			case 7:
				str = "mission08_legionnaire";
				break;
				
			case 8:
				str = "mission09_legionnaire";
				break;
				
				
			case 9:
				str = "mission10_lieutenant";
				break;
				
			case 10:
				str = "mission11_lieutenant";
				break;
				
			case 11:
				str = "mission12_lieutenant";
				break;

			case 12:
				str = "mission13_captain";
				break;
				
			case 13:
				str = "mission14_captain";
				break;
				
			case 14:
				str = "mission15_captain";
				break;


			case 15:
				str = "mission16_centurion";
				break;
				
			case 16:
				str = "mission17_centurion";
				break;
				
			case 17:
				str = "mission18_centurion";
				break;

				
			}

			
			parameterPassed = "mission_id";
			return str;       


		}
	}

	public static string RankID  
	{
		get
		{ 
			string str = string.Empty;
			// PlayerRank 0 to 6 maps to rank1 through rank7, so the label number is PlayerRank
			// plus one; any other value returns an empty string.
			switch(MissionHandler.instance.PlayerRank)
			{
				
			case 0: //Initiate  
				str = "rank1_initiate";
				break;
				
			case 1:
				str = "rank2_neophyte";
				break;
				
			case 2:
				str = "rank3_gladiator";
				break;	
				
			case 3:
				str = "rank4_legionnaire";
				break;
				
			case 4:
				str = "rank5_lieutenant";
				break;
				
			case 5:
				str = "rank6_captain";
				break;
				
			case 6:
				str = "rank7_centurion";
				break;
				
				
			}		

			parameterPassed = "rank_id";
			return str;


		}
	}

	public static string CurrentScreen 
	{
		get
		{               
			parameterPassed = "current_screen";
			return Global.currentScreen;       //string
		}
	}

	public static string NotificationType  
	{
		get
		{               
			parameterPassed = "notification_type";
			return "local";       //local
		}
	}



}

[Serializable]
public class Param9
{
	public static string EMPTY ;
	
	public static string parameterPassed = string.Empty;
	public static string OSVersion  
	{
		get
		{               
			parameterPassed = "os_version";
			// operatingSystem is Unity's free-form description of the OS and is sent unchanged.
			return SystemInfo.operatingSystem;   //string
		}
	}

	public static int TopScore  
	{
		get
		{               
			parameterPassed = "top_score";

			// Counts unlocked slots the same way as Param5.TopScore and Param6.UnlockedTill.
			int count = 0;
			for(int i = 0; i< Global.levelsUnlocked.Length; i++)
			{
				if(Global.levelsUnlocked[i])
				{
					count++;
				}
			}

			// Like the Param5 TopScore: the best score of the furthest open location.
			return Global.levelHighestScore[count];       //int
		}
	}

	public static string SourceScreen  
	{
		get
		{               
			parameterPassed = "source_screen";
			return Global.sourceScreen;       //string
		}
	}

	public static int ReviveCount  
	{
		get
		{               
			parameterPassed = "revive_count";
			return MissionHandler.instance.TotalRevive;       //Current Revive Count
		}
	}

	public static int CurrentWave  
	{
		get
		{               
			parameterPassed = "current_wave";
			return AIHandler.instance.inGameWaveCounter;       //int
		}
	}

	
	public static string FBLoginLocation  
	{
		get
		{               
			parameterPassed = "fb_login_location";
			// Reports Global.currentScreen, which OnClickFBLogin sets to facebook_login on the
			// level-select and game-over screens just before it sends the login event.
			return Global.currentScreen;     
		}
	}
	
	public static string IntentShareLocation  
	{
		get
		{               
			parameterPassed = "intent_share_location";
			// Always reports game_over, whatever screen the share came from.
			return "game_over";     
		}
	}

	public static string MediationNetwork  
	{
		get
		{               
			parameterPassed = "mediation_network";
			return "Heyzap";
		}
	}

	public static bool AdDisplayCompleted  
	{
		get
		{               
			parameterPassed = "ad_display_completed";
			return true;       //bool : check heyzap document
		}
	}

	public static int NotificationContent  
	{
		get
		{               
			parameterPassed = "notification_content";
			return 0;       //Notification ID
		}
	}

	public static string ItemID  
	{
		get
		{    

			string str = string.Empty;
			// The counters already include the mission just finished, so its item is at their total minus one.
			int iD = MissionHandler.instance.SpearFearCurrentMisssion + MissionHandler.instance.CannonKaboomCurrentMisssion + 
				MissionHandler.instance.DragonBurpCurrentMisssion - 1;
			// For example counters 3, 1 and 1 give iD 4, which is item05_iron_bracers; all three
			// at zero give -1, which matches no case and returns an empty string.
			switch(iD)
			{
				
			case 0:
				str = "item01_short_sword";
				break;
				
			case 1:
				str = "item02_buckler";
				break;
				
			case 2:
				str = "item03_leather_boots";
				break;	
				
			case 3:
				str = "item04_wooden_bow";
				break;
				
			case 4:
				str = "item05_iron_bracers";
				break;
				
			case 5:
				str = "item06_helm";
				break;
				
			case 6:
				str = "item07_pauldron";
				break;
				
			case 7:
				str = "item08_spear";
				break;
				
			case 8:
				str = "item09_quiver";
				break;
				
				
			case 9:
				str = "item10_double_edge_axe";
				break;
				
			case 10:
				str = "item11_broad_sword";
				break;
				
			case 11:
				str = "item12_sabaton";
				break;
				
			case 12:
				str = "item13_golden_ring";
				break;
				
			case 13:
				str = "item14_war_hammer";
				break;
				
			case 14:
				str = "item15_falchion";
				break;
				
				
			case 15:
				str = "item16_scutum";
				break;
				
			case 16:
				str = "item17_crown";
				break;
				
			case 17:
				str = "item18_flail";
				break;												

			}		
			
			parameterPassed = "item_id";
			return str;
		}
	}

	public static string Button  
	{
		get
		{               
			parameterPassed = "button";
			return Global.buttonClicked;       //button name
		}
	}

	public static string CurrentEnergy  
	{
		get
		{               
			parameterPassed = "current_energy";
			return EnergySystem.instance.EnergyPoints.ToString();
		}
	}

	public static string CurrentScreen 
	{
		get
		{               
			parameterPassed = "current_screen";
			return Global.currentScreen;       //string
		}
	}

}

[Serializable]
public class Param10
{
	public static string EMPTY ;
	
	public static string parameterPassed = string.Empty;
	public static string SourceScreen  
	{
		get
		{               
			parameterPassed = "source_screen";
			return Global.sourceScreen;       //string
		}
	}

	public static string ReviveBy  
	{
		get
		{               
			parameterPassed = "revive_by";
			// Fixed text, so every revive sent through this slot is reported as incent_vid.
			return "incent_vid";       //incent_vid
		}
	}

	public static string IntentShareChannel  
	{
		get
		{               
			parameterPassed = "intent_share_channel";
			return "unkown";       
		}
	}

	public static string NetworkType  
	{
		get
		{               
			parameterPassed = "network_type";
			return Global.networkType;       //string
		}
	}

	//from incent SDK
	public static bool IncentVidComplete  
	{
		get
		{               
			// Always true; nothing here reads whether the video actually finished.
			parameterPassed = "incent_vid_completed";
			return true;       //bool
		}
	}

	//about the iap result
	public static string IAPStatusReturned
	{
		get
		{               
			// Always PurchaseSuccessful; this getter reads no purchase result.
			parameterPassed = "iap_status_returned";
			return "PurchaseSuccessful";       //PurchaseSuccessful/PurchaseFail/PurchaseCancelled
		}
	}

	public static string CurrentScreen 
	{
		get
		{               
			parameterPassed = "current_screen";
			return Global.currentScreen;       //string
		}
	}


}
