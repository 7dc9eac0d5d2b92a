/*
 * EnableButtons sets Global.isMenuButtonsClickable so menu buttons respond again.
 */
using UnityEngine;

public class DisableButtonsInSplashScreen : MonoBehaviour {

	void Start () 
	{
	}

	public void EnableButtons()
	{
		Global.isMenuButtonsClickable = true;
	}
}
