/*
 * Checks the plugin setup. Each method marked Test returns true on success. The Testing runner
 * finds these methods by reflection and places each test under the test named as its parent. Every
 * check except Exactly_1 reads PluginScript.Instance, so a missing instance makes those checks
 * throw, and the runner records them as errors.
 */
using UnityEngine;

public class Test_PluginScript : MonoBehaviour {

  /// <summary>
  /// Shortcut used by the analytics checks.
  /// </summary>
  public PluginScript P { get { return PluginScript.Instance; } }

  [Test]
  public bool PluginInitialized() {
    return PluginScript.Instance != null;
  }

  [Test]
  public bool Exactly_1() {
    // Counts every PluginScript object in the scene, so both none and duplicates fail.
    var l = GameObject.FindObjectsOfType(typeof(PluginScript)).Length;
    Debug.LogWarning("" + l);
    return l == 1;
  }

  [Test("PluginInitialized", "ADs should be ON")]
  public bool Has_Ads() { return PluginScript.Instance.pub; }

  [Test("PluginInitialized", "InApp should be ON")]
  public bool Has_InApp() { return PluginScript.Instance.inApp; }

  [Test("PluginInitialized", "MMUSIA should be ON")]
  public bool Has_MMUSIA() { return PluginScript.Instance.mmusiaEnabled; }

  [Test("PluginInitialized", "Analytics should be ON")]
  public bool Has_Analytics() { return PluginScript.Instance.tracker; }

  /// <summary>
  /// Nested under Has_InApp. The three identifier checks below read positions 0 to 2 and are nested
  /// under this count check.
  /// </summary>
  [Test("Has_InApp", "Exactly 3 InApp")]
  public bool Has_3_InApp() { return PluginScript.Instance.listInApp.Count == 3; }

  [Test("Has_3_InApp", "InApp 1")]
  public bool Identifier_InApp_1() {
    var a = PluginScript.Instance.listInApp[0].identifier;
    return a == "com.example.game.FindTheWord.500coins";
  }

  [Test("Has_3_InApp", "InApp 2")]
  public bool Identifier_InApp_2() {
    var a = PluginScript.Instance.listInApp[1].identifier;
    return a == "com.example.game.FindTheWord.2000coins";
  }

  [Test("Has_3_InApp", "InApp 3")]
  public bool Identifier_InApp_3() {
    var a = PluginScript.Instance.listInApp[2].identifier;
    return a == "com.example.game.FindTheWord.10000coins";
  }

  public System.Collections.Generic.List<PluginProps.Leaderboard> LeaderboardList() {
    return PluginScript.Instance.listLeaderboards;
  }

  /// <summary>
  /// Returns the first entry. An empty list makes this throw, which Run reports as an error for the
  /// leaderboard id checks.
  /// </summary>
  public PluginProps.Leaderboard Leaderboard() {
    return LeaderboardList()[0];
  }

  /// <summary>
  /// Passes only for exactly one leaderboard.
  /// </summary>
  [Test]
  public bool Has_Leaderboard() {
    var l = LeaderboardList().Count;
    return l == 1;
  }

  [Test("Has_Leaderboard", "Android Id")]
  public bool Leaderboard_Android_Id() {
    return Leaderboard().idAndroid == "TODO";
  }
  [Test("Has_Leaderboard", "iOS Id")]
  public bool Leaderboard_IOS_Id() {
    return Leaderboard().idIOS == "com.example.game.FindTheWord.allstars";
  }

  // --- analytics

  [Test]
  public bool Analytics() {
    return P.tracker;
  }
  /// <summary>
  /// The empty description still places the test under Analytics.
  /// </summary>
  [Test("Analytics", "")]
  public bool Analytics_IOS_Identifier() {
    return P.idenTrackerIOS == "UA-XXXXXXXX-X";
  }
}
