// Stand-in for the publisher's native plugin (ads, billing, sign-in, analytics, share, cloud save, local alerts), written for this project: it prints one "[plugin] ..." line per service action, answers every purchase unpaid and keeps the cloud data in a file.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PluginProps
{
    public enum InAppType { InAppBuyed, InAppCanceled, InAppFailed }

    public class InApp
    {
        public string identifier, price;
    }

    public class Leaderboard
    {
        public string idAndroid, idIOS;
    }
}

public class PluginScript : MonoBehaviour
{
    public static PluginScript Instance;

    // Configuration, set by the host as the scene's inspector would.
    public bool pub, inApp, mmusiaEnabled, tracker, cloud;
    public string googlshare, minipage, idenTrackerIOS;
    public List<PluginProps.InApp> listInApp = new List<PluginProps.InApp>();
    public List<PluginProps.Leaderboard> listLeaderboards = new List<PluginProps.Leaderboard>();

    public event Action<string> CloudChange;
    public event Action CloudFinish;
    public event Action<byte[]> CloudData;
    public event Action<string, string> InAppPrice;                      // product id, price
    public event Action<bool, PluginProps.InAppType, string> InApp;      // paid?, type, product id

    bool signedIn;
    bool pricesSent;
    int cloudFrame = -1;   // frame of the pending initCloud, -1 if none

    internal static void Say(string s) { Console.WriteLine("[plugin] " + s); }

    static string CloudPath()
    {
        string p = Environment.GetEnvironmentVariable("WORDGAME_CLOUD");
        return string.IsNullOrEmpty(p) ? "wordgame.cloud" : p;
    }

    void Awake() { Instance = this; }

    void Update()
    {
        if (!pricesSent)
        {
            pricesSent = true;
            foreach (PluginProps.InApp p in listInApp) InAppPrice?.Invoke(p.identifier, p.price);
        }
        // The cloud answers on an Update of a later frame than initCloud, so the game has started by then.
        if (cloudFrame >= 0 && Time.frameCount > cloudFrame)
        {
            cloudFrame = -1;
            string path = CloudPath();
            if (File.Exists(path)) CloudData?.Invoke(File.ReadAllBytes(path));
            CloudFinish?.Invoke();
        }
    }

    // game services
    public bool isSignedIn() { return signedIn; }

    public void GPGSLogin()
    {
        signedIn = true;
        Say("signed in");
        MyEventHandler.SignInSucceeded();
    }

    public void GPGSLogout()
    {
        signedIn = false;
        Say("signed out");
        MyEventHandler.SignInCanceled();
    }

    public void submitAchievement(int id) { Say("achievement " + id + " submitted"); }
    public void submitAchievementIncrement(int id, int increment) { Say("achievement " + id + " +" + increment); }
    public void submitScore(int leaderboard, int score) { Say("score " + score + " submitted to leaderboard " + leaderboard); }
    public void showAchievements() { Say("achievements shown"); }
    public void showLeaderboards() { Say("leaderboards shown"); }

    // rating, promotion, sharing
    public void showAsk4Rate() { Say("rate prompt shown"); }
    public void startAsk4Rate() { Say("rate prompt scheduled"); }
    public void showPromo() { Say("promo shown"); }
    public void showMoreGames() { Say("more games page opened"); }
    public void showOtherGames() { Say("other games page opened"); }
    public void showMagmaFacebook() { Say("facebook page opened"); }
    public void showWeb(string title, string url) { Say("web page opened: " + title + " " + url); }
    public void share(string message, string subject, string title, string page) { Say("share dialog: " + message); }

    // Country part of LANG (fr_CA.UTF-8 -> "CA"), "US" if none.
    public string getCountryCode()
    {
        string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
        int i = lang.IndexOf('_');
        return i < 0 || i + 3 > lang.Length ? "US" : lang.Substring(i + 1, 2).ToUpper();
    }

    // ads and analytics
    public void showPub(int id, int x, int y) { Say("ad " + id + " shown"); }
    public void hidePub(int id) { Say("ad " + id + " hidden"); }
    public void track(string eventPath) { Say("track " + eventPath); }

    // billing: the store never takes payment here
    public void showBuyFeature(string productId, string title, string description, string requestId)
    {
        Say("store dialog: buy " + productId + " (" + title + "), answered unpaid");
        InApp?.Invoke(false, PluginProps.InAppType.InAppCanceled, productId);
    }

    // Reports a purchase result as the store would (only tests report one paid).
    public void ReportPurchase(string id, bool paid)
    {
        Say("purchase " + id + ": " + (paid ? "paid" : "unpaid"));
        InApp?.Invoke(paid, paid ? PluginProps.InAppType.InAppBuyed : PluginProps.InAppType.InAppCanceled, id);
    }

    // cloud
    public void initCloud()
    {
        Say("cloud sync started");
        cloudFrame = Time.frameCount;
    }

    public void saveIntForCloudIOS(string key, int value) { Say("cloud key " + key + " = " + value); }

    public void saveDataForCloud(byte[] data)
    {
        File.WriteAllBytes(CloudPath(), data);
        Say("cloud data saved (" + data.Length + " bytes)");
    }
}

public static class AndroidPlugin
{
    public static class Core
    {
        public static bool IsAmazon() { return false; }
    }

    public static class GameServices
    {
        public static bool isSignedIn() { return PluginScript.Instance != null && PluginScript.Instance.isSignedIn(); }
    }

    public static class Alerts
    {
        public static void clear() { PluginScript.Say("alerts cleared"); }

        public static long currentTimeMillis() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

        // Prints the delay from now, rounded to the hour.
        public static void add(long timeMillis, string title, string message, string tag)
        {
            long hours = (timeMillis - currentTimeMillis() + 1800000L) / 3600000L;
            PluginScript.Say("alert in " + hours / 24 + " d " + hours % 24 + " h: " + tag + " " + message);
        }
    }
}

public static class MyEventHandler
{
    public static event Action eventGameServices_onSignInSucceeded;
    public static event Action eventGameServices_onSignInFailed;
    public static event Action eventGameServices_onSignInCanceled;

    internal static void SignInSucceeded() { eventGameServices_onSignInSucceeded?.Invoke(); }
    internal static void SignInCanceled() { eventGameServices_onSignInCanceled?.Invoke(); }
}
