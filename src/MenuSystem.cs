using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuSystem : MonoBehaviour
{
	public static MenuSystem instance;
	
	public static bool firstRun = true;
	
	public List<MenuState> states;
	
	private StateID currentStateID;
	
	public StateID CurrentStateID
	{
		get { return currentStateID; }
	}
	
	private MenuState currentState;
	
	public MenuState CurrentState
	{
		get { return currentState; }
	}

	private void Awake() {
		Global.LoadFlurryFirstTimeEvents ();
		// Sets the frame rate at 30 frames per second.
		Application.targetFrameRate = 30;
		
		// The first instance wins; later instances leave the static reference unchanged.
		if (instance == null) {
			instance = this;
		}

		// Sends the game-load funnel event once per install, since the flag is saved right after
		// sending.
		if (!Global.ftueEventCalled [0]) {
			switch (Application.internetReachability) {
				case NetworkReachability.ReachableViaLocalAreaNetwork: {
 				Global.networkType = "wifi";
 				break;
					}
				case NetworkReachability.ReachableViaCarrierDataNetwork: {
 				Global.networkType = "mobiledata";
 				break;
					}
				default: {
 				Global.networkType = "nonetwork";
 				break;
					}
				}
			FlurryClass.SendGenericEvent(EventName.Ftue_Funnel_Game_Load,
				Param1.UDID,
				Param2.SessionCount.ToString (),
				Param3.LifeTimeSessionTime.ToString (),
				Param4.CurrentSessionTime.ToString (),
				Param5.DeviceName,
				Param6.SystemMemorySize,
				Param7.ScreenResolutionX,
				Param8.ScreenResolutionY,
				Param9.OSVersion,
				Param10.NetworkType);
			// Set and saved after the event, so a crash before saving would resend it on the next
			// launch.
			Global.ftueEventCalled [0] = true;
			Global.SaveFlurryFirstTimeEvents ();
		}
	}
	
	// Use this for initialization
	private void Start () {
		
		Time.timeScale = 1.0f;
		Global.LoadGamePlayerPrefs();
		// Cleared before the first transition; changeState reads only currentState, not this ID.
		currentStateID = StateID.NullStateID;
		
		// Seeds currentState so the first changeState has something to exit; states must hold at
		// least one entry.
		currentState = states[0];
		
		if (Global.isGamePlayState) {
			changeState (StateID.InGameMenuState, false);
		} else {
			changeState (StateID.LevelSelectionState, false);
		}
	}
	
	/**
	 * Adds a state to the state system
	 */
	public void AddState(MenuState s)
	{
		//Check for Null reference before adding
		if (s == null)
		{
			Debug.LogError("FSM ERROR: Null reference is not allowed");
			return;
		}
		
		//First State inserted is also the Initial state
		//   the state the machine is in when the simulation begins
		if (states.Count == 0)
		{
			states.Add(s);
			currentState = s;
			currentStateID = s.ID;
			return;
		}
		
		//Add the state to the List if it's not inside it
		foreach (MenuState state in states)
		{
			if (state.ID == s.ID)
			{ 
				
				Debug.LogError("FSM ERROR: Impossible to add state " + s.ID.ToString() + 
				               " because state has already been added") ;
				return;
			}
		}
		
		states.Add(s);
	}
	
	/**
	 * This method delete a state from the FSM
	 */
	public void DeleteState(StateID id)
	{
		// Check for NullID before deleting
		if (id == StateID.NullStateID)
		{
			Debug.LogError("FSM ERROR: NullStateID is not allowed for a real state");
			return;
		}
		
		//Search the List and delete the state if it's inside it
		foreach (MenuState state in states)
		{
			// Returning right after Remove avoids modifying the list while it is still being
			// enumerated.
			if (state.ID == id)
			{
				states.Remove(state);
				return;
			} 
		}
		
		Debug.LogError("FSM ERROR: Impossible to delete state " + id.ToString() + 
		               ". It was not on the list of states");
	}
	
	/**
	 * This method change the current state between the FSM States
	 */
	public void changeState(StateID id,bool fromback)
	{
		foreach (MenuState state in states)
		{
			if (state.ID == id)
			{
				// The outgoing state always exits before the incoming one enters; an unknown id
				// leaves the current state unchanged and calls neither.
				currentState.OnExit();
				// A back navigation keeps the target's stored backID, so going back twice does not
				// bounce between two screens.
				if(!fromback){
					state.backID = currentState.ID;
				}
				currentState = state;
				currentStateID = state.ID;
				Global.currentStateID = state.ID;
				currentState.OnEnter();
				break;
			}
		}
	}
	public void onBackClicked(){
		currentState.OnBack ();
	}
	
	/// <summary>
	/// Also refreshes Global.networkType as a side effect on every check.
	/// </summary>
	public static bool CheckInternetConnection()
	{
		switch (Application.internetReachability) {
				case NetworkReachability.ReachableViaLocalAreaNetwork:
						Global.networkType = "wifi";
						return true;
				case NetworkReachability.ReachableViaCarrierDataNetwork:
						Global.networkType = "mobiledata";
						return true;
				default:
						Global.networkType = "nonetwork";
						return false;
		}
	}

	private void OnApplicationQuit() {
		Global.SaveGamePlayerPrefs ();
		// Saving prefs first keeps progress stored even if posting the score fails.
		DeathMenuState.PostScore ();
	}
}

[Serializable]
public class MissionCollectibles
{
	public UnityEngine.UI.Image collectible;
	public Sprite collectibleCurrentSprite;
	public Sprite collectibleUnlockedSprite;
	public Sprite collectibleLockedSprite;
	public string collectibleText;
	public string missionText;
}

[Serializable]
public class PlayerRank
{
	public UnityEngine.UI.Image rankImage;
	public Sprite rankSprite;
	public string rankName;
}
