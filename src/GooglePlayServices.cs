/*
 * Keeps one Google Play Games sign-in handler alive across scenes, and on startup signs in
 * automatically if the saved preference allows it. After sign-in it sends each stored level high
 * score to its leaderboard and rechecks achievements. It then opens the achievements or
 * leaderboard screen if a button asked for one. A failed sign-in or a sign-out clears the saved
 * preference, so later launches skip the automatic attempt.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayServices : MonoBehaviour 
{
	/// <summary>
	/// Set by the first instance to wake; any later copy destroys its own game object.
	/// </summary>
	public static GooglePlayServices _instance;
	/// <summary>
	/// These request flags are cleared after every sign-in attempt, whether it succeeds or fails,
	/// so a later login does not open a screen nobody asked for.
	/// </summary>
	private bool achievementButtonClicked = false;
	private bool leaderboardButtonClicked = false;
	void Awake()
	{
		//Check if instance already exists
		if (_instance != null && _instance != this)
		{
			//if instance already exists and it's not this
			Destroy(this.gameObject);     
		}
		else
		{
			_instance = this;
		}       
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// Stored in PlayerPrefs and true by default, so a fresh install tries to sign in once.
	/// </summary>
	public static bool checkAuthentication
	{
		get
		{
			return PlayerPrefsX.GetBool("checkAuthentication",true);
		}
		set
		{
			PlayerPrefsX.SetBool("checkAuthentication",value);
		}
	}

	void Start()
	{
		if(checkAuthentication)
		{
			// Invoke finds LogIn by its name, so renaming LogIn breaks this call and both Display
			// methods.
			Invoke("LogIn",0.5f);
		}
	}

	public void LogIn()
	{
		// Activate must run before Init so that Social calls go to Play Games.
		GooglePlayGames.PlayGamesPlatform.Activate();
		Init();
	}


	public void SignOut()
	{
		GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
		checkAuthentication = false;
	}

	public bool checkPlayerLoggedIn()
	{
		return GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated();
	}

	public void Init()
	{
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate((bool success) => 
                                          
			                              {
				if (success)
				{
					checkAuthentication=true;


					// The funnel event is sent only while slots 3 and 4 are both unset; setting
					// slot 3 and saving it stops it firing again.
					if(!Global.ftueEventCalled[3] && !Global.ftueEventCalled[4])
					{
						FlurryClass.SendGenericEvent(EventName.Ftue_Funnel_Gplaylogin_Pitch_Login,Param1.UDID ,Param2.SessionCount.ToString(),Param3.LifeTimeSessionTime.ToString(),Param4.CurrentSessionTime.ToString(),Param5.EMPTY,Param6.EMPTY,Param7.EMPTY,Param8.EMPTY,Param9.EMPTY,Param10.EMPTY);
						Global.ftueEventCalled[3] = true;
						Global.SaveFlurryFirstTimeEvents();

					}


					// The energy bonus is given once, guarded by IsGooglePlayeLoginEPAdded. The
					// popup shows at once only on the death menu or level select; elsewhere
					// isLoginSuccess is left set instead.
					if(Global.isEnergyEnabled && !EnergySystem.instance.IsGooglePlayeLoginEPAdded)
					{
						Global.loginEP = EnergySystem.googlPlayLoginEP;
						EnergySystem.instance.IsGooglePlayeLoginEPAdded = true;
						EnergySystem.instance.AddEnergyPoints(Global.loginEP);

						if(Global.currentStateID == StateID.DeathMenuState || Global.currentStateID == StateID.LevelSelectionState)
						{
							EnergySystem.instance.SetLogInPopup("AWESOME!", "Thank you for logging\ninto Google play.");
						}
						else
						{
							Global.isLoginSuccess = true;
						}
					}


					MenuSystem.instance.GetComponent<DeathMenuState>().updateGooglePlayBtn();

					// Only positive scores are sent: scores {120, 0, 45} report levels 0 and 2.
					for (int i=0; i<Global.maxLevel; i++) 
					{
						if(Global.levelHighestScore[i]>0)
						{
							ReportScore(Global.levelHighestScore[i],Global.leaderBoardIDs[i]);
						}
					}
					AchievementManager.instance.checkAllAchivements();
					if(achievementButtonClicked)
					{
						ShowAchievementsUI();
					}
					if(leaderboardButtonClicked)
					{
						ShowLeaderboardUI();
					}

					achievementButtonClicked = false;
					leaderboardButtonClicked = false;
				}
				else
				{
					checkAuthentication = false;
					achievementButtonClicked = false;
					leaderboardButtonClicked = false;
				}
			});
		}
		else
		{
			// When already signed in, the bonus and funnel steps are skipped, but scores and
			// screen requests are still handled.
			checkAuthentication = true;
			for (int i=0; i<Global.maxLevel; i++) 
			{
				if(Global.levelHighestScore[i]>0)
				{
					ReportScore(Global.levelHighestScore[i],Global.leaderBoardIDs[i]);
				}
			}
			AchievementManager.instance.checkAllAchivements();
			if(achievementButtonClicked)
			{
				ShowAchievementsUI();
			}
			if(leaderboardButtonClicked)
			{
				ShowLeaderboardUI();
			}
			
			achievementButtonClicked = false;
			leaderboardButtonClicked = false;
		}
	}
	public void ReportAchievement(string id)
	{
		if (Social.localUser.authenticated)
		{
			// Reporting 100 percent unlocks the achievement; the result is ignored, and nothing is
			// sent while signed out.
			Social.ReportProgress(id, 100f, (bool success) => 
			                      {
			});
		}
	}

	public void ReportScore(int score, string leaderboardID)
	{
		if (Social.localUser.authenticated)
		{
			Social.ReportScore(score, leaderboardID, (bool success) => {
			});
		}
	}
	void ShowAchievementsUI()
	{
		Social.ShowAchievementsUI();
	}

	void ShowLeaderboardUI()
	{
		Social.ShowLeaderboardUI();
	}

	public void DisplayAchievement()
	{
		achievementButtonClicked = true;
		leaderboardButtonClicked = false;
		Invoke("LogIn",0.15f);
	}

	public void DisplayLeaderboard()
	{
		achievementButtonClicked = false;
		leaderboardButtonClicked = true;
		Invoke("LogIn",0.15f);
	}
}
