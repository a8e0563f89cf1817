using UnityEngine;
using System;

/// <summary>
/// Daily login bonus. consecutiveDays runs 0 to 4 and indexes dailyUi, so dailyUi needs five
/// entries.
/// </summary>
public class BonusManager : MonoBehaviour
{
    public BonusUI[] dailyUi;
    public GameObject[] rewardList;
	public string mainMenu = "MainMenu";

    // Use this for initialization
    void Start()
    {
        // Paired by index, so rewardList must be at least as long as dailyUi.
        for (int i = 0; i < dailyUi.Length; i++)
        {
            dailyUi[i].Setup(rewardList[i].GetComponent<Reward>());
        }
        
        // Get current date
        DateTime currentTime = DateTime.Now;
        // Calculate date by setting yesterday
        DateTime yesterday = currentTime.AddDays(-1);
        // Already logged in today - the day's reward was given
        if (Singleton<GlobalInformation>.instance.lastDayLoggedin == currentTime.Day && Singleton<GlobalInformation>.instance.lastMonthLoggedin == currentTime.Month)
        {
            // The reward was already given today, so only the highlight is shown. HighLight is not
            // called, so nothing is granted twice.
            dailyUi[Singleton<GlobalInformation>.instance.consecutiveDays].highlightLayer.enabled = true;
            return;
        }
        // Date check - is the yesterday date the same as last time saved
        if (Singleton<GlobalInformation>.instance.lastDayLoggedin == yesterday.Day && Singleton<GlobalInformation>.instance.lastMonthLoggedin == yesterday.Month)
        {   // It is a consecutive day
            // Check if ready for a reset
            if (Singleton<GlobalInformation>.instance.consecutiveDays == 4)
                Singleton<GlobalInformation>.instance.consecutiveDays = 0;
            
            else
                Singleton<GlobalInformation>.instance.consecutiveDays++;
        }
        else
        {   // It is not a consecutive day
            // Only day and month are compared. Any gap longer than one day restarts the streak at
            // 0. Example: a streak of 4 logged yesterday wraps to 0, not 5.
            Singleton<GlobalInformation>.instance.consecutiveDays = 0;
        }

        //Update players info for log in
        Singleton<GlobalInformation>.instance.lastDayLoggedin = currentTime.Day;
        Singleton<GlobalInformation>.instance.lastMonthLoggedin = currentTime.Month;

        // HighLight grants the reward and saves, so it must only be reached once per new day.
        dailyUi[Singleton<GlobalInformation>.instance.consecutiveDays].HighLight();
    }

	public void LoadMainMenu()
	{
		OnScreenConsole.g.Write ("BonusManager: LoadMainMenu - " + mainMenu);
		Application.LoadLevel(mainMenu);
	}
}
