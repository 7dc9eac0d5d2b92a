/*
 * Handles Facebook sign-in through the Facebook SDK, the player's profile and scores after
 * sign-in, friend invites, and a counter that resets when the day changes. Start copies the cached
 * name, id and token from Global and calls FB.Init unless the static isInit shows an earlier init
 * completed. A login click calls LogInWithReadPermissions, LoginCallback stores the token and sets
 * the persisted fbLoggedIn flag, and a profile request then lands in GetLoggedInPlayerProfile,
 * which compares the returned id with the stored one to keep, upload or wipe local best scores.
 * MenuSystem.instance.CurrentStateID decides the screen names sent with analytics and which
 * leaderboard refresh runs.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;
using SimpleJSON;
using Facebook.Unity;
using Facebook.MiniJSON;

#pragma warning disable

/// <summary>
/// The setter writes TTS twice, once shuffled as an int and once AES-encrypted as a string; the
/// getter reads it back through Global.getSecureInt with 0 as the default, and each access goes to
/// PlayerPrefs.
/// </summary>
public static class TodayData
{
	public static int TTS
	{
		get
		{
			return Global.getSecureInt("TTS", "TTS_E", 0);
		}
		set
		{         
			PlayerPrefs.SetInt("TTS", Global.Shuffle(value));
			PlayerPrefs.SetString("TTS_E", AESEncryption.EncryptInt(value));
		}
	}

	/// <summary>
	/// Kept only in memory; LoadDay fills it and SaveDay writes it back, so LoadDay must run before
	/// ResetData or SaveDay, or the default DateTime is compared and forces a reset.
	/// </summary>
	public static DateTime savedDate;

	/******************************************Day**********************************************************/

	public static void LoadDay()
	{
		// With no stored value the default is the current time, so a first run loads today and
		// ResetData finds no change.
		string str = PlayerPrefs.GetString("currentDay", DateTime.Now.ToString(CultureInfo.InvariantCulture));
		// The date is stored and parsed in the invariant culture, so a change of the device's
		// language or region between save and load reads the same date.
		savedDate = Convert.ToDateTime(str, CultureInfo.InvariantCulture);
	}
	public static void SaveDay()
	{
		// ResetData runs first so that, when the day has changed, the new date is the one saved.
		ResetData();

		PlayerPrefs.SetString("currentDay", savedDate.ToString(CultureInfo.InvariantCulture));
	}

	public static void ResetData()
	{
		// Date parts are compared one by one; 5 March against 5 April gives a day difference of 0,
		// so the month and year check below forces day to 1 to count it as a new day.
		int day = savedDate.Day - DateTime.Now.Day;
		int month = savedDate.Month - DateTime.Now.Month;
        int year = savedDate.Year - DateTime.Now.Year;

        if (month != 0 ||  year != 0)
		{
			day = 1;
		}

		// Any difference, earlier or later, clears TTS and moves savedDate to now; the date
		// reaches PlayerPrefs only in SaveDay.
		if (day != 0)
		{
			TodayData.TTS = 0;
			savedDate = DateTime.Now;
		}
	}
}

public class FacebookManger : MonoBehaviour {

	public static FacebookManger instance;

	public static string acessToken = string.Empty;

	public string myName = string.Empty;
	public string userId = string.Empty;

	/// <summary>
	/// A 0 or 1 flag kept in PlayerPrefs and read on each access, so it outlasts app restarts.
	/// </summary>
	public static int fbLoggedIn
	{
		get {  return PlayerPrefs.GetInt("fbloggedin",0); }
	
		set{     PlayerPrefs.SetInt("fbloggedin", value); }
	}
	public GameObject leaderbordPopup;

	public GameObject[] fbConnectBtn;
	public GameObject[] fbDisConnectBtn;

	public GameObject fbSignInEnergyRewardInLevelSelection;
	public GameObject fbSignInEnergyRewardInSettingsMenu;
	public GameObject fbSignInEnergyRewardInDeathMenu;

	public GameObject noInternetConnectionPopup;
	public GameObject facebookFriendInvitePopUp;
	public Text facebookFriendInvitePopUpText;
	public GameObject facebookFriendInviteButton;

	public Color normalFacebookFriendInviteButtonColor;
	public Color disableFacebookFriendInviteButtonColor;

	private void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start () 
	{
		myName = Global.fbname;
		userId = Global.fbUserId;
		acessToken = Global.fbAcessToken;

		// isInit is static and set only in SetInit, so once the first init has completed, Start on
		// a reloaded scene skips FB.Init.
		if (!isInit)
		{
			FB.Init(this.SetInit, this.OnHideUnity, null);
		}
		CheckFBButtonStatus();
	}

	public void disableNoNetworkPopup()
	{
		noInternetConnectionPopup.SetActive(false);
	}

	public void showNoInternetPopup()
	{
		// While the popup is showing, a repeat call does nothing, so no duplicate no-internet
		// event is sent; Invoke hides the popup one second later.
		if(!noInternetConnectionPopup.activeSelf ) 
		{
			switch(MenuSystem.instance.CurrentStateID)
			{
			case StateID.LevelSelectionState:
				Global.sourceScreen  = "locationscreen";
				break;

			case StateID.DeathMenuState:
				Global.sourceScreen  = "game_over";
				break;
			}
			
			FlurryClass.SendGenericEvent(EventName.Misc_Nointernet,Param1.UDID,Param2.SessionCount.ToString(),
			                             Param3.LifeTimeSessionTime.ToString(),Param4.CurrentSessionTime.ToString(),
			                             Param5.SourceScreen,Param6.EMPTY,Param7.EMPTY,Param8.EMPTY, Param9.EMPTY, Param10.EMPTY);	
			
			noInternetConnectionPopup.SetActive(true);
			Invoke("disableNoNetworkPopup",1);
		}
	}

	public void CheckFBButtonStatus()
	{
		if(Global.isEnergyEnabled)
		{
			fbSignInEnergyRewardInLevelSelection.SetActive(true);
			fbSignInEnergyRewardInSettingsMenu.SetActive(true);			
			fbSignInEnergyRewardInDeathMenu.SetActive(true);			
		}
		else
		{
			fbSignInEnergyRewardInLevelSelection.SetActive(false);
			fbSignInEnergyRewardInSettingsMenu.SetActive(false);			
			fbSignInEnergyRewardInDeathMenu.SetActive(false);			
		}

		// Only the first connect button is checked; when it is null the connect and disconnect
		// buttons keep their state, though the energy badges above were already updated.
		if(fbConnectBtn[0] == null)
		{
			return;
		}

		if(fbLoggedIn == 0)
		{
			for(int j = 0; j<fbConnectBtn.Length; j++)
				fbConnectBtn[j].SetActive(true);	


			for(int j = 0; j<fbDisConnectBtn.Length; j++)
				fbDisConnectBtn[j].SetActive(false);				
		}
		else
		{
			for(int j = 0; j<fbConnectBtn.Length; j++)
				fbConnectBtn[j].SetActive(false);
			

			for(int j = 0; j<fbDisConnectBtn.Length; j++)
				fbDisConnectBtn[j].SetActive(true);
		}
	}

	public static bool isInit;

	void SetInit()
	{
		isInit = true;

		FB.ActivateApp();
	}
	
	private void OnHideUnity(bool isGameShown)
	{
	}
	 
	private void ResetFBData()
	{

	}

	public void OnClickFBLogin() 
	{

		// Sound and login run only when menu buttons are clickable, but the screen names and login
		// event below are sent either way, even offline.
		if(Global.isMenuButtonsClickable)
		{
			SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
			if(MenuSystem.CheckInternetConnection())
			{
				if(!FB.IsLoggedIn)
				{
					ResetFBData();
					var permissions = new List<string>() { "public_profile", "email", "user_friends" };

					
					FB.LogInWithReadPermissions(permissions, this.LoginCallback);
				}	
			}
			else
			{	
				showNoInternetPopup();
			}
		}

		// Each branch ends with currentScreen set to facebook_login, the value
		// Param9.FBLoginLocation reads for the event below.
		if(MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState)
		{
			Global.currentScreen  = "locationselect";
			Global.sourceScreen  = "locationscreen";
			Global.currentScreen  = "facebook_login";
		}
		else if(MenuSystem.instance.CurrentStateID == StateID.DeathMenuState)
		{
			Global.currentScreen  = "game_over";
			Global.sourceScreen  = "game_over";
			Global.currentScreen  = "facebook_login";
		}
		
		FlurryClass.SendGenericEvent(EventName.Viral_Fb_Login,Param1.UDID,Param2.SessionCount.ToString(),
		                             Param3.LifeTimeSessionTime.ToString(),Param4.CurrentSessionTime.ToString(),
		                             Param5.TopScore.ToString(),Param6.UnlockedTill.ToString(),Param7.LocationNumber.ToString(),
		                             Param8.CurrentScore.ToString(),Param9.FBLoginLocation,Param10.EMPTY);	

	}

	private void LoginCallback(ILoginResult result) 
	{		

		if (!String.IsNullOrEmpty(result.Error)) 
		{
			
		} 
		else if (FB.IsLoggedIn) 
		{
			if(Global.isEnergyEnabled)
			{
				if(!EnergySystem.instance.IsFBLoginEPAdded)
				{
					EnergySystem.instance.IsFBLoginEPAdded = true;
					Global.loginEP = EnergySystem.fbLoginEP;
					EnergySystem.instance.AddEnergyPoints(Global.loginEP);
					EnergySystem.instance.SetLogInPopup("GREAT!","Thank you for logging\ninto Facebook.");
				}
			}

			acessToken = result.AccessToken.TokenString;
			fbLoggedIn = 1;
				

			// Name and id arrive later in GetLoggedInPlayerProfile; until then myName and userId
			// keep their previous values.
			FB.API("/me?fields=name", HttpMethod.GET, this.GetLoggedInPlayerProfile);	
			Global.fbAcessToken = acessToken;
			CheckFBButtonStatus();
		}
	}

	private void GetLoggedInPlayerProfile(IResult result)
	{
		if (result.Error != null)
		{
			return;
		}
		else if(FB.IsLoggedIn)		
		{
			var dict = Json.Deserialize(result.RawResult) as IDictionary;	
			
			myName = dict["name"].ToString();
			userId = dict["id"].ToString();
			
			bool localScoresValid = false;
			// An empty stored id means no earlier login here, so each level with a nonzero local
			// best is uploaded to the leaderboard.
			if(Global.fbUserId.Equals(string.Empty))
			{
				localScoresValid = true;
				Debug.Log("First time User");
				for(int i =0;i<Global.maxLevel;i++)
				{
					if(Global.levelHighestScore[i] != 0)
					{
						App42LeaderBoard.instance.SaveUserScoreOnFirstLogin(i,Global.levelHighestScore[i]);
					}
				}
				
			}
			else
			{
				// A different account zeroes TTS and each local best up to maxLevel, then saves
				// and resets the leaderboard best, so the previous account's scores are not kept
				// for the new one.
				if(!Global.fbUserId.Equals(userId))
				{
					localScoresValid = false;
					Debug.Log("Diff User");
					TodayData.TTS = 0;
					for(int i = 0;i<Global.maxLevel;i++)
					{
						Global.levelHighestScore[i] = 0;
						Global.SOLVALORST = 0;	
						print("Global.levelHighestScore [i] : " +Global.levelHighestScore[i]);
					}						
					Global.SaveLevelHighScore ();
					Global.SaveGamePlayerPrefs();	
					Global.ResetApp42BestScore();			
				}
				else if(Global.fbUserId.Equals(userId))
				{
					localScoresValid = true;
					Debug.Log("Same User");
				}		
			}
			
			Global.fbUserId = userId;
			Global.fbname = myName;

			App42LeaderBoard.instance.assignUserName();

			if(MenuSystem.instance.CurrentStateID == StateID.DeathMenuState)
			{
				// localScoresValid is true for a first-time or same user, whose local scores stay
				// valid. A switched account fetches the game-over user from the leaderboard instead.
				if(localScoresValid)
				{
					MenuSystem.instance.GetComponent<DeathMenuState>().doApp42();
				}
				else
				{
					App42LeaderBoard.instance.getGameOverUser();
				}
			}

			StartCoroutine(GetScore());

			// With energy disabled on the game-over screen, the friend leaderboard popup opens,
			// today's friends are fetched and the matching event is sent.
			if(MenuSystem.instance.CurrentStateID == StateID.DeathMenuState && !Global.isEnergyEnabled)
			{
				FlurryClass.SendGenericEvent(EventName.Game_End_Friend_Leaderboard_Shown,Param1.UDID,Param2.SessionCount.ToString(),
				                             Param3.LifeTimeSessionTime.ToString(),Param4.CurrentSessionTime.ToString(),
				                             Param5.EMPTY,Param6.EMPTY,Param7.EMPTY,Param8.EMPTY,Param9.EMPTY,Param10.EMPTY);
				
				DeathMenuState.instance.leaderbordPOpup.SetActive(true);
				
				App42LeaderBoard.instance.getTodayFriendsFromFB();
			}


		}
	}
	
	private IEnumerator GetScore()
	{
		// Shows the loading screen, waits two seconds of scaled time, then calls
		// GetBestScoreOfLevels; the wait does not finish while Time.timeScale is 0.
		App42LeaderBoard.instance.loadingScreen.SetActive(true);

		yield return new WaitForSeconds(2);	
		
		App42LeaderBoard.instance.GetBestScoreOfLevels();					
	}

	public void OnClickLoginLogout()
	{
		SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
	
		// Chooses by the persisted flag, not FB.IsLoggedIn; logging in goes through OnClickFBLogin
		// with its clickable and internet checks.
		if(fbLoggedIn == 1)
		{
			FB.LogOut();
			fbLoggedIn = 0;
			ResetFBData();
			CheckFBButtonStatus();
			MenuSystem.instance.GetComponent<DeathMenuState>().hideApp42LeaderbordImage();
		}
		else
		{
			OnClickFBLogin();
		}
	}

	public bool isFacebokLoggedIn()
	{
		// Logout does not clear the cached strings, so after it the flag alone makes this false.
		if(myName == string.Empty|| userId == string.Empty ||acessToken == string.Empty||fbLoggedIn == 0)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	#region FBFRIEND INVITE
	public bool isFacebookFriendInviteButtonClicked;
	public void OnClickFriendInviteButton()
	{
		SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
		SendAppInvite();
	}

	public void DisableFriendInvitePopUp()
	{
		isFacebookFriendInviteButtonClicked = false;
		SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
		facebookFriendInvitePopUp.SetActive (false);
		EnergySystem.instance.plusButtonEnabled.SetActive(true);
	}

	public void SendAppInvite()
	{
		SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
		// Offline, the popup is shown directly, without the no-internet event that
		// showNoInternetPopup sends.
		if(MenuSystem.CheckInternetConnection())
		{
			Uri png = new Uri("https://lh3.googleusercontent.com/D3BsJB6lPuZNCHhIjTMO2G4jBiImOmMZjJ7zcYF7VkTal4IXWYCPdELNj12Fn_xmMHk=h512-rw");
			Uri app = new Uri("https://fb.me/YOUR_APP_LINK_ID");			
			FB.Mobile.AppInvite(app,png,SendInviteCallback);
		
		}
		else
		{
			noInternetConnectionPopup.SetActive(true);
			Invoke("disableNoNetworkPopup",1);			
		}
	}

	public static int numberOfFriendsInvited;
	
	public void SendInviteCallback(IResult result)
	{
		// Cancellation and errors are both ignored; only a success sends the invite event and asks
		// the leaderboard for the friend count.
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) 
		{
			
		} 
		else //Success
		{

			FlurryClass.SendGenericEvent(EventName.Fb_Invite_Complete,Param1.UDID,Param2.SessionCount.ToString(),
			                             Param3.LifeTimeSessionTime.ToString(),Param4.CurrentSessionTime.ToString(),
			                             Param5.CurrentEnergy.ToString(),Param6.FbFriendCount,
			                             Param7.EMPTY,Param8.EMPTY,Param9.EMPTY,Param10.EMPTY);

			App42LeaderBoard.instance.GetFbFriendCount();
		}
	}
	#endregion
}
