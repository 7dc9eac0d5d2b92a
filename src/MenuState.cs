/*
 * Base class for menu screens; on each switch, MenuSystem.changeState calls OnExit on the old
 * state, then OnEnter on the new one.
 */
using UnityEngine;
public class MenuState : MonoBehaviour {
	protected StateID stateID;

	/// <summary>
	/// Set by changeState to the previous state's ID, except when the switch is flagged as coming
	/// from back.
	/// </summary>
	[HideInInspector]
	public StateID backID;
	
	public StateID ID
	{ 
		get
		{ 
			return stateID;
		} 
	}	
	
	public virtual void OnEnter()
	{
	}
	
	
	public virtual void OnExit()
	{
		
	}
	
	public virtual void OnBack()
	{
		
		
	}
	
	void OnApplicationPause()
	{
	}
}
