using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MainMenuState : MenuState {
	
	public GameObject menuBG;
	public GameObject[] freeBuildButtons;
	public GameObject NoInternetConnectionPopup; 
	public GameObject mainMenu;
	int exitValue = 0; 
	public GameObject highScore;
	public GameObject intentShare;
	public GameObject soundButtonOn;
	public GameObject soundButtonOff;
	public GameObject soundButtonOn1;
	public GameObject soundButtonOff1;
	public GameObject soundButtonOn2;
	public GameObject soundButtonOff2;
	public Text HighScore;
	public NotificationManager notify;
	public InitPlugins initPlugins;

	public GameObject fbButton;
	public GameObject dailyRewardPopUp;

	float timeDelay = 1;
	/*--------------------------------------------------------------------------------*/
	/** 
	 * Start
	 */
	void Start () {
		Debug.Log ("Startttttttttttttttt");
		if(Global.gameLaunched){
			Global.gameLaunched = false;
			
			for(int i = 0; i < Global.localizedPriceValue.Length; i++)
			{
				if(Global.localizedPriceValue[i] == null)
				{
					Global.localizedPriceValue[i] = string.Empty;
				}
			}
			
			Invoke ("FireFlurryNotificationEvent",5f);
		}
		
		if(Global.SOLVALORST <= 0) { 
			highScore.SetActive(false);
		}else {
			HighScore.text = "" + Global.SOLVALORST;
		}
	}
	
	private void FireFlurryNotificationEvent(){
		if(Global.notifyDay != null && !Global.notifyDay.Equals(string.Empty))
		{
		}
	}
	public void changeButtonPos(){
	}
	
	/*--------------------------------------------------------------------------------*/
	/** 
	 * OnEnter
	 */
	public override void OnEnter() { 
		this.enabled = true;
		checkSound ();
		mainMenu.SetActive (true);
		menuBG.SetActive (true);
		if(MenuSystem.CheckInternetConnection())
		{
			AdManager.instance.RequestVideo();
		}
		SoundManager.instance.PlaySoundState(SoundState.MENU_BG);
		if (FacebookManger.instance != null) {
			FacebookManger.instance.CheckFBButtonStatus();
		}
	}
	/*--------------------------------------------------------------------------------*/
	/**
	 * OnExit
	 */
	public override void OnExit() 
	{
		mainMenu.SetActive (false);
		menuBG.SetActive (false);
		this.enabled = false;
	}
	/*--------------------------------------------------------------------------------*/
	/** 
	 * OnBack
	 */
	public override void OnBack() 
	{
		
	}
	public void DisableNoInternetPopup()
	{
		if(NoInternetConnectionPopup.activeSelf)
		{
			NoInternetConnectionPopup.SetActive(false);
			StopCoroutine("ShowNoInternetConnectionPopup");
		}
	}
	public IEnumerator ShowNoInternetConnectionPopup()
	{
		NoInternetConnectionPopup.SetActive(true);
		float tempTime = Time.realtimeSinceStartup + 2;
		while(Time.realtimeSinceStartup < tempTime){yield return new WaitForEndOfFrame();}
		NoInternetConnectionPopup.SetActive (false);
	}
	public void ShowNoInternetConnection()
	{
		NoInternetConnectionPopup.SetActive (false);
	}
	/*--------------------------------------------------------------------------------*/
	/**
	 * Update
	 */
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(dailyRewardPopUp.activeSelf){
				dailyRewardPopUp.SetActive(false);
			}
			else if(exitValue < 1)
			{
				exitValue = 1;
				Invoke ("resetExitValue", 2.0f);
				showToast("Press Again to exit");
			}
			else
			{
				
				CancelInvoke ("resetExitValue");	
				AndroidNative.instance.CancelToast();							
				Global.SessionDurationForFlurry += Time.realtimeSinceStartup;
				PlayerPrefs.Save();
				Application.Quit();
			}
		}
	}
	void resetExitValue()
	{
		exitValue = 0;
	}
	
	
	public void OnClickStartGame()
	{
		if (Global.isMenuButtonsClickable) {
			SoundManager.instance.PlaySoundState (SoundState.PLAY_BTN);
			Global.sourceScreen = "mainscreen";
			Global.currentScreen = "locationselect";
			Global.buttonClicked = "mainscreen_play";

			GetComponent<MenuSystem>().changeState (StateID.LevelSelectionState, false);

		}
	}
	public void OnClickIntentShare()
	{
		if (Global.isMenuButtonsClickable) {
			SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
			Global.ShareText = "My high score in One Man Army is " + Global.SOLVALORST + ". Can you beat it?";
			GetComponent<GeneralSharing>().OniOSMediaSharingClick();
		}
	}
	public void OnClickSoundButton()
	{
		if (!Global.sound) {		
			soundButtonOn.SetActive(true);
			soundButtonOff.SetActive(false);
			soundButtonOn1.SetActive(true);
			soundButtonOff1.SetActive(false);
			soundButtonOn2.SetActive(true);
			soundButtonOff2.SetActive(false);
			AudioListener.pause = false;
			Global.sound = !Global.sound;
			SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
			SoundManager.instance.PlaySoundState(SoundState.MENU_BG);	
		}else{
			soundButtonOn.SetActive(false);
			soundButtonOff.SetActive(true);
			soundButtonOn1.SetActive(false);
			soundButtonOff1.SetActive(true);
			soundButtonOn2.SetActive(false);
			soundButtonOff2.SetActive(true);
			Global.sound = !Global.sound;
			AudioListener.pause = true;
		}
	}
	public void OnClickLeaderboardButton()
	{		
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		if(Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork && Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			Global.sourceScreen = "mainscreen";
			FlurryClass.SendGenericEvent(EventName.Misc_Nointernet,Param1.UDID, Param2.SessionCount.ToString(),Param3.LifeTimeSessionTime.ToString(),Param4.CurrentSessionTime.ToString(),Param5.SourceScreen,Param6.EMPTY,Param7.EMPTY,Param8.EMPTY,Param9.EMPTY,Param10.EMPTY);
			NoInternetConnectionPopup.SetActive(true);
			Invoke("DisableNoInternetPopup",timeDelay);
		}else {
			#if UNITY_ANDROID
			GooglePlayServices._instance.DisplayLeaderboard();
			#endif
		}
	}
	public void OnClickAchievementButton()
	{		
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
		if(Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork && Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			Global.sourceScreen = "mainscreen";
			FlurryClass.SendGenericEvent(EventName.Misc_Nointernet,Param1.UDID, Param2.SessionCount.ToString(),Param3.LifeTimeSessionTime.ToString(),Param4.CurrentSessionTime.ToString(),Param5.SourceScreen,Param6.EMPTY,Param7.EMPTY,Param8.EMPTY,Param9.EMPTY,Param10.EMPTY);
			NoInternetConnectionPopup.SetActive(true);
			Invoke("DisableNoInternetPopup",timeDelay);
		}else {
			#if UNITY_ANDROID
			GooglePlayServices._instance.DisplayAchievement();
			#endif
		}
	}
	public void OnClickStoreButton()
	{	
		if(Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork && Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			Global.sourceScreen = "mainscreen";
			FlurryClass.SendGenericEvent(EventName.Misc_Nointernet,Param1.UDID, Param2.SessionCount.ToString(),Param3.LifeTimeSessionTime.ToString(),Param4.CurrentSessionTime.ToString(),Param5.SourceScreen,Param6.EMPTY,Param7.EMPTY,Param8.EMPTY,Param9.EMPTY,Param10.EMPTY);
			NoInternetConnectionPopup.SetActive(true);
			Invoke("DisableNoInternetPopup",timeDelay);
		}
		
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
	}
	public void OnClickMoreGame()
	{
		if(Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork && Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			Global.sourceScreen = "mainscreen";
			FlurryClass.SendGenericEvent(EventName.Misc_Nointernet,Param1.UDID, Param2.SessionCount.ToString(),Param3.LifeTimeSessionTime.ToString(),Param4.CurrentSessionTime.ToString(),Param5.SourceScreen,Param6.EMPTY,Param7.EMPTY,Param8.EMPTY,Param9.EMPTY,Param10.EMPTY);
			NoInternetConnectionPopup.SetActive(true);
			Invoke("DisableNoInternetPopup",timeDelay);
		}
		else
		{	
			Application.OpenURL(Global.url);
		}
		
		SoundManager.instance.PlaySoundState (SoundState.UI_BTN);
	}
	public void showToast(string msg)
	{
		AndroidNative.instance.ShowToast (msg, true);
		
	}
	void checkSound(){
		if (Global.sound) {		
			soundButtonOn.SetActive(true);
			soundButtonOff.SetActive(false);
			soundButtonOn1.SetActive(true);
			soundButtonOff1.SetActive(false);
			soundButtonOn2.SetActive(true);
			soundButtonOff2.SetActive(false);
			AudioListener.pause = false;
		}else{
			soundButtonOn.SetActive(false);
			soundButtonOff.SetActive(true);
			soundButtonOn1.SetActive(false);
			soundButtonOff1.SetActive(true);
			soundButtonOn2.SetActive(false);
			soundButtonOff2.SetActive(true);
			AudioListener.pause = true;
		}
	}
}
