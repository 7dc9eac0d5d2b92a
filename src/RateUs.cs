/*
 * Shows a rate-us popup and sends the player either to the store page or to an email form,
 * depending on the star count, logging each step as an analytics event. The rated, never and shown
 * flags and the last shown date are kept in PlayerPrefs and read back in Start. The rated or never
 * flag stops the popup for good.
 */
using UnityEngine;
using System;
using System.Globalization;

public class RateUs : MonoBehaviour
{
	public static RateUs instance = null;
	public GameObject rateUsPopup;
	public GameObject[] GoldStars;
	public DateTime RateUsPopupShownDate;
	bool isRateUsPopupShown = false;
	bool isNeverClicked = false;
	bool isRated = false;

	public string feedbackSubject = string.Empty;
	public string googlePlayURL = string.Empty;
	public string windowsPhoneURL = string.Empty;

	void Start()
	{
		instance = this;
		LoadDayRateUsPopupShown();
	}

	public void ClickedOnStar(int starCount)
	{
		int showStarCount = starCount;
		// Lights stars 0 to starCount-1, so four stars turns on the first four.
		for(int i=0 ; i < showStarCount ; i++)
		{
			GoldStars[i].SetActive(true);
		}
		Param8.parameterPassed = "rating"; FlurryClass.SendGenericEvent(EventName.Misc_Ratinggate_Rated, Param1.UDID, Param2.SessionCount+"", Param3.LifeTimeSessionTime+"", Param4.CurrentSessionTime+"", Param5.TopScore+"", Param6.UnlockedTill+"", Param7.LocationNumber+"", showStarCount+"", Param9.EMPTY, Param10.EMPTY);
		// Four or five stars open the store and three or fewer the feedback mail, each after 0.2 s
		// by method name, so renaming those methods breaks this.
		if(showStarCount > 3)
		{
			Invoke("GoToStore", 0.2f);
		}
		else
		{
			Invoke("GiveFeedBack", 0.2f);
		}
	}

	public void GoToStore()
	{
		// Once saved, EnablePopup never shows the popup again (as after "never").
		isRated = true;
		rateUsPopup.SetActive(false);
		PlayerPrefsX.SetBool("isRated", isRated);
		Application.OpenURL(googlePlayURL);
	}

	void GiveFeedBack() //Feedback through Email
	{
		rateUsPopup.SetActive(false);
		var email = WWW.EscapeURL("support@feedback.example");
		// Opens a mailto link with the escaped address and the configured subject.
		var url = string.Format("mailto:" + email + "?subject=Feedback: " + feedbackSubject);
		Application.OpenURL(url);
	}

	public void EnableRateUsPopup()
	{
		EnablePopup();
	}

	void EnablePopup()
	{
		// The shown flag is recorded but not consulted here; only rated or never blocks the popup.
		if(!isRated && !isNeverClicked)
		{
			isRateUsPopupShown = true;
			PlayerPrefsX.SetBool("RateUsPopupShown",isRateUsPopupShown);
			rateUsPopup.SetActive(true);
			FlurryClass.SendGenericEvent(EventName.Misc_Ratingpitch_Shown, Param1.UDID, Param2.SessionCount+"", Param3.LifeTimeSessionTime+"", Param4.CurrentSessionTime+"", Param5.TopScore+"", Param6.UnlockedTill+"", Param7.LocationNumber+"", Param8.EMPTY, Param9.EMPTY, Param10.EMPTY);
		}
	}

	public void NeverClicked()
	{
		isNeverClicked = true;
		SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
		PlayerPrefsX.SetBool("neverClicked",isNeverClicked);
		rateUsPopup.SetActive(false);
	}

	public void MayBeLaterClicked()
	{
		SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
		// Just hides the popup, so the next EnableRateUsPopup call shows it again.
		rateUsPopup.SetActive(false);
	}

	void LoadDayRateUsPopupShown()
	{
		// With no saved date the default is now, giving a day difference of 0.
		string str = PlayerPrefs.GetString("RateUsPopupShownDate", DateTime.Now.ToString(CultureInfo.InvariantCulture));
		RateUsPopupShownDate = Convert.ToDateTime(str, CultureInfo.InvariantCulture);
		if(CalculateDayDiff() >= 1)
		{
			isRateUsPopupShown = false;
			PlayerPrefsX.SetBool("RateUsPopupShown",isRateUsPopupShown);
		}
		// Runs last, so the flags just reset are read back with the stored values.
		LoadBool();
	}

	void SaveDayRateUsPopupShown()
	{
		PlayerPrefs.SetString("RateUsPopupShownDate",RateUsPopupShownDate.ToString(CultureInfo.InvariantCulture));
	}

	private void LoadBool()
	{
		isRated = PlayerPrefsX.GetBool("isRated", false);
		isNeverClicked = PlayerPrefsX.GetBool("neverClicked",false);
		isRateUsPopupShown = PlayerPrefsX.GetBool("RateUsPopupShown",false);
	}

	//Backbutton call
	public bool OnBack()
	{
		if(rateUsPopup.activeSelf){
			MayBeLaterClicked();
			return true;
		}
		return false;
	}

	int CalculateDayDiff()
	{
		int diffValue = 0;

		int daysInMonth = System.DateTime.DaysInMonth(RateUsPopupShownDate.Year,RateUsPopupShownDate.Month);

		if(RateUsPopupShownDate.Month != DateTime.Now.Month || RateUsPopupShownDate.Year != DateTime.Now.Year)
		{
			// Across months: shown 30 January, today 2 February gives (31 - 30) + 2 = 3 days.
			int monthDiff = daysInMonth - RateUsPopupShownDate.Day;
			diffValue = monthDiff + DateTime.Now.Day;
		}
		else
		{
			diffValue = DateTime.Now.Day - RateUsPopupShownDate.Day;
		}
		return diffValue;
	}
}
