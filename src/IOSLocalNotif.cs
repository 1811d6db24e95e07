/*
 * Schedules reminder alerts through AndroidPlugin on Awake and again on every pause change. It
 * clears earlier alerts first, so each run leaves one fresh set.
 */
using System;
using UnityEngine;

public class IOSLocalNotif : MonoBehaviour
{
	void OnApplicationPause (bool pauseStatus){
		createNotifs();
	}
	// Use this for initialization
	void Awake ()
	{
        createNotifs();
	}

	public void createNotifs(){
		string nm = BaseTextManager.GetText("app_name");
		string[] messages =
		{
			BaseTextManager.GetText("res_notif_1").Replace("%1s", nm),
			BaseTextManager.GetText("res_notif_2").Replace("%1s", nm),
			BaseTextManager.GetText("res_notif_3").Replace("%1s", nm),
            BaseTextManager.GetText("res_notif_4").Replace("%1s", nm),
        };

		AndroidPlugin.Alerts.clear();
		// The long multiply matters here: 35 days is 3,024,000,000 ms, above the int maximum.
		int[] days_array = { 1, 3, 7, 14, 21, 28, 35 };
		
		for (int i = 0; i < days_array.Length; i++)
		{
			int day = days_array[i];
			// Four messages cycle over seven days: days 1, 3, 7 and 14 get messages 1 to 4, then
			// days 21, 28 and 35 get messages 1 to 3.
			string msg = messages[i % messages.Length];
			// Each day step is 86,400,000 ms, so day 7 fires 168 hours from now.
			AndroidPlugin.Alerts.add(AndroidPlugin.Alerts.currentTimeMillis() + day * 86400000L, nm, msg, "Notif/" + day + "j");
		}
	}
}
