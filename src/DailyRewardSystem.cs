using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DailyRewardUI
{
	public Image bG_2;
	public Text text_Claim;
	public GameObject tick_Image;
}

public class DailyRewardSystem : MonoBehaviour {

	public GameObject dailyRewardPopUp;
	public Color highlightColor;
	public Color disabledColor;
	public Color highlightTextColor;
	public Color disabledTextColor;
	public Text dayText;
	/// <summary>
	/// Energy for days 1 to 7, read at index day minus 1; day 7 gives 10.
	/// </summary>
	public static  int[] dailyRewardEnergyPoints = new int[] {2 , 3 , 4 , 5 , 6 , 7 ,10};
	
	#region  Private Fields

	private string error;

	#endregion

	#region Static Variables and Properties
	private static DateTime startDate;
    public static DateTime today;
			
	/// <summary>
	/// Stored in the invariant culture, so a change of the device's language or region reads the
	/// same time.
	/// </summary>
	public DateTime lastTimeUserArrived
	{
		set {PlayerPrefs.SetString("LastTimeUserArrived" , value.ToString(CultureInfo.InvariantCulture));}
		get {return Convert.ToDateTime(PlayerPrefs.GetString("LastTimeUserArrived", DateTime.Now.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);}
	}
	
	public static int userCurrentDayInGame
	{
		set { PlayerPrefs.SetInt("UserCurrentDayInGame", value); }
		get { return PlayerPrefs.GetInt("UserCurrentDayInGame", 0); }
	}
	
	#endregion

	public bool isDaySkipped;

	public static bool isDailyRewardShown;

	public DailyRewardUI[] dailyRewardUI;
	
	#region MonoBehaviour Callbacks

	// Use this for initialization
	void Start()
	{
        if(Global.isEnergyEnabled && !isDailyRewardShown)
        {
           
            if(EnergySystem.instance != null)
            {
                EnergySystem.instance.RegenerateEnergyPoints();
            }
            SetStartDate();
            isDailyRewardShown = true;
        }
	}
	#endregion

    #region Setting Dates

	/// <summary>
	/// Tracks the sequence of days the user arrives in the game and grants the daily reward.
	/// </summary>
	private void SetStartDate()
	{
		if (PlayerPrefs.HasKey("DateInitialized"))
			startDate = Convert.ToDateTime(PlayerPrefs.GetString("DateInitialized"), CultureInfo.InvariantCulture);
		else
		{
			startDate = System.DateTime.Now;
			PlayerPrefs.SetString("DateInitialized", startDate.ToString(CultureInfo.InvariantCulture));
		}

        // The day count is rounded, so under half a day since the first run counts as day 0 and
        // resets the streak.
        if (int.Parse(GetDaysPassed()) == 0)
        {
            userCurrentDayInGame = 0;
            lastTimeUserArrived = DateTime.Now;
        }
        else if (IsUserArrivingSameDay() == false)
		{
			// After more than 7 days since the start, a skipped day restarts the streak at day 1
			// and moves the start date to now. Otherwise the day only moves forward.
			if(int.Parse(GetDaysPassed()) > 7)
			{
				if(isDaySkipped)
				{
					userCurrentDayInGame = 1;
					lastTimeUserArrived = DateTime.Now;
					startDate = System.DateTime.Now;
					PlayerPrefs.SetString("DateInitialized", startDate.ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					// The day number is capped at 7, so it stays in the 1 to 7 range that the
					// reward table and UI index use.
					if (userCurrentDayInGame < 6)
						userCurrentDayInGame++;
					else
						userCurrentDayInGame = 7;

					lastTimeUserArrived = DateTime.Now;
				}
			}
			else
			{
				if (userCurrentDayInGame < 6)
					userCurrentDayInGame++;
				else
					userCurrentDayInGame = 7;
				
				lastTimeUserArrived = DateTime.Now;
			}		
			SetUI();
		}
	}

    /// <summary>
	/// Find the time elapsed since the start date
	/// </summary>
	public static string GetDaysPassed()
    {
        today = DateTime.Now;
        // Rounds to whole days; for example, 1.6 days gives "2".
        return today.Subtract(startDate).TotalDays.ToString("0");
    }

    /// <summary>
	/// Checks if the user is arriving in the game on the same day as the last visit; marks a skipped day
	/// when more than one day has passed.
	/// </summary>
	public bool IsUserArrivingSameDay()
	{
		// Relies on today having been set by an earlier GetDaysPassed call. Calendar days are
		// compared, so a later visit on the same date is the same day whatever the hours between.
		double diff = today.Date.Subtract(lastTimeUserArrived.Date).TotalDays;
		int dayDiff = int.Parse(diff.ToString("0"));
		// A gap above 1 calendar day marks a skipped day; for example, Monday to Wednesday counts
		// as skipped.
		if( dayDiff > 1)
		{
			isDaySkipped = true;
		}
		if(dayDiff > 0)
		{
			return false;
		}
	
		return true;
	}
	#endregion

	/// <summary>
	/// Updates the daily reward popup for the current day.
	/// </summary>
	private void SetUI()
	{
		ResetDailyRewardUI();
		if(userCurrentDayInGame > 0)
        {
            // Grants the energy each time this runs for a new day; dailyRewardUI needs at least
            // userCurrentDayInGame entries.
            EnergySystem.instance.AddEnergyPoints(dailyRewardEnergyPoints[userCurrentDayInGame -1]);
            
			dailyRewardPopUp.SetActive(true);
			for(int i = 0 ; i < userCurrentDayInGame ; i++)
			{
				dailyRewardUI[i].bG_2.color = highlightColor;
				dailyRewardUI[i].text_Claim.text = "CLAIMED";
				dailyRewardUI[i].text_Claim.color = highlightTextColor;
				dailyRewardUI[i].tick_Image.SetActive(true);					
				// Labels the next slot as TOMORROW; each loop step overwrites it, so in the end
				// only the slot after today keeps that label.
				if(userCurrentDayInGame < 7)
				{	
					dailyRewardUI[i + 1].text_Claim.text = "TOMORROW";
					dailyRewardUI[i + 1].text_Claim.color = disabledTextColor;
				}
			}
		}
		else
		{
			dailyRewardPopUp.SetActive(false);
		}
	}
	

	private void ResetDailyRewardUI()
	{
		for(int i = 0 ; i < dailyRewardUI.Length ; i++)
		{	
			dailyRewardUI[i].bG_2.color = disabledColor;
			dailyRewardUI[i].text_Claim.text = "LOCKED";
			dailyRewardUI[i].text_Claim.color = disabledTextColor;
			dailyRewardUI[i].tick_Image.SetActive(false);
		}
	}


	public void OnClickClose()
	{
		SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
		dailyRewardPopUp.SetActive(false);	
	}
}
