/*
 * Disables and tints the purchase button at Start once Global.isAdFree is set. In a settings
 * layout it instead swaps the enable and disable objects. disableRestoreBtn disables the button on
 * request, whatever the flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPButton : MonoBehaviour {
	public Button iapButton;
	public GameObject iapButtonEnable;
	public GameObject iapButtonDisable;
	public Color imgColor;
	public Image btnImg;
	// Use this for initialization
	void Start () {
		UpdateBtns ();
		UpdateSettingBtns ();

	}

	public void UpdateBtns()
	{
		if (Global.isAdFree) {
			iapButton.interactable = false;
			btnImg.color = imgColor;
		}
	}

	public void UpdateSettingBtns()
	{
		// Acts only when the game is ad-free and iapButtonEnable is assigned, so screens without
		// the settings pair skip this.
		if (Global.isAdFree)
		if (iapButtonEnable != null) {
			iapButtonEnable.SetActive (false);
			iapButtonDisable.SetActive (true);
		}
	}

	public void disableRestoreBtn()
	{
		iapButton.interactable = false;
		btnImg.color = imgColor;
	}
}
