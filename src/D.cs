/*
 * Static entry point for platform features behind PluginScript: sharing, ads, analytics, more
 * games, leaderboards, achievements and sign-in. Several calls also record the current frame
 * number in a *_tick field, and Share and track keep their last message, so a check can tell what
 * was triggered and when. ResetForTest puts these fields back to int.MinValue and null.
 */
using UnityEngine;
using System;

public class D {
    public static bool USE_DEBUG = false;

    public static int moregames_tick = int.MinValue;

	public static bool HasGameCenter() {  return PluginScript.Instance.isSignedIn(); }

    public static string share_msg = null;
    public static int share_tick = int.MinValue;

    public static string analytics_msg = null;
    public static int analytics_tick = int.MinValue;
    public static bool analytics_testing = false;

    /// <summary>
    /// -2 before any ad was shown, -1 after HidePub, otherwise the id on screen.
    /// </summary>
    public static int pub_id = -2;
    public static int pub_tick = int.MinValue;

    public static int facebook_tick = int.MinValue;

    /// <summary>
    /// Does nothing, so the Log call in ShowPub prints nothing.
    /// </summary>
    public static void Log(string t) { }

    public static void ResetForTest() {
        int i = int.MinValue;
        facebook_tick = i;
        analytics_tick = i;
        moregames_tick = i;
        share_tick = i;
        analytics_msg = null;
        share_msg = null;
    }

    public static void MoreGames() {
        PluginScript.Instance.showMoreGames();
        moregames_tick = Time.frameCount;
    }

    public static void Share() {
        // %1s becomes the app name in each text, and %2s in the message becomes a value read from
        // the plugin.
        share_msg = BaseTextManager.GetText("Share").Replace("%1s", BaseTextManager.GetText("app_name")).Replace("%2s",PluginScript.Instance.googlshare);
        string subject = BaseTextManager.GetText("share_subject").Replace("%1s", BaseTextManager.GetText("app_name"));
		string title = BaseTextManager.GetText("share_title").Replace("%1s", BaseTextManager.GetText("app_name"));
		PluginScript.Instance.share(share_msg, subject, title, PluginScript.Instance.minipage);
        share_tick = Time.frameCount;
	}

	public static void track(string s) {
        try {
            if (analytics_testing) throw new AnalyticsTest();
            Debug.Log("TRACK: " + s);
            if (PluginScript.Instance == null) return;
            PluginScript.Instance.track(s);
        } finally {
            analytics_msg = s;
            analytics_tick = Time.frameCount;
        }
    }

	public static void ShowPub(int id) {
		if (PluginScript.Instance == null) return;

		// Id 1 is skipped on narrow screens.
		if (id == 1 && Screen.width < 1000) return;

		if (MyInApp.I == null) return;
		// Players who have paid once see no ads.
		if (MyInApp.I.payed_once.v) return;

		Log("Show Pub " + id);
		// Only one ad is shown at a time: the previous one is hidden first.
		if (pub_id >= 0) PluginScript.Instance.hidePub(pub_id);

		PluginScript.Instance.showPub(id, 0, 0);
		pub_id = id;
        pub_tick = Time.frameCount;
    }

    public static void HidePub() {
        if (PluginScript.Instance == null || pub_id < 0) return;
        PluginScript.Instance.hidePub(pub_id);
        pub_id = -1;
    }

    public static void Facebook() {
        PluginScript.Instance.showMagmaFacebook();
        facebook_tick = Time.frameCount;
    }

    public static void Achievements() {
        PluginScript.Instance.showAchievements();
    }

    public static void Leaderboard() {
        PluginScript.Instance.showLeaderboards();
    }

    public static void GooglePlayLogin() {
        Debug.Log("GooglePlayLogin requested");
        PluginScript.Instance.GPGSLogin();
    }
}

public class AnalyticsTest : System.Exception { }
