/*
 * Runs the scores screen for the game services, and tracks every click. A sign button toggles
 * between login and logout, while leaderboard and achievements open only when signed in.
 * SwitchGPGSstate relabels the sign button and recolors the other two buttons, using colors
 * captured from the leaderboard button in Start. Outside the Amazon build it runs once at start
 * and again on each sign-in cancel, failure or success event. OnDestroy removes those handlers
 * under the same check.
 */
using UnityEngine;

public class Scores : MonoBehaviour
{
    Color shadow;
    Color invisible;
    Color active;

    void Start()
    {
        GameObject leaderboard = SuckLess.Get(gameObject, "Leaderboard");
        GameObject achievements = SuckLess.Get(gameObject, "Achievements");
        GameObject gpgs_sign = SuckLess.Get(gameObject, "Google Sign");
        // These reads must come before SwitchGPGSstate runs, because it overwrites both colors on
        // the leaderboard button.
        shadow = leaderboard.Get<OldButton>().shadow_color;
        active = leaderboard.Get<OldButton>().lbl_color;
        invisible = new Color(0, 0, 0, 0);

        // When D.HasGameCenter reports a connection, the button logs out and returns to Home.
        // Otherwise it starts a login, and the result comes back through the sign-in events
        // subscribed below.
        gpgs_sign.OnClick().run = () => {
            if (D.HasGameCenter())
            {
                Debug.Log("---GPGS click disconnect");
                D.track("Scores/LogOut");
                PluginScript.Instance.GPGSLogout();
                Automata.SetStage("Home");
            }
            else
            {
                Debug.Log("---GPGS click connect");
                D.track("Scores/LogIn");
                PluginScript.Instance.GPGSLogin();
            }
        };

        // In the Amazon build no sign-in events are subscribed, so SwitchGPGSstate never runs from
        // this class.
        if (!AndroidPlugin.Core.IsAmazon())
        {
            SwitchGPGSstate();
            MyEventHandler.eventGameServices_onSignInCanceled += SwitchGPGSstate;
            MyEventHandler.eventGameServices_onSignInFailed += SwitchGPGSstate;
            MyEventHandler.eventGameServices_onSignInSucceeded += SwitchGPGSstate;
        }

        achievements.OnClick().run = () => {
            bool signedin = PluginScript.Instance.isSignedIn();
            // The sign-in state is appended as text, e.g. Scores/Achievements/False; nothing opens
            // while signed out.
            D.track("Scores/Achievements/" + signedin);
            if (signedin)
            {
                D.Achievements();
            }
        };
        leaderboard.OnClick().run = () => {
            bool signedin = PluginScript.Instance.isSignedIn();
            D.track("Scores/Leaderboard/" + signedin);
            if (signedin)
            {
                D.Leaderboard();
            }
        };
        SuckLess.Get(gameObject, "Close").OnClick().run = () => {
            D.track("Scores/Close");
            Automata.SetStage("Home");
        };

        StdAnim anim = SuckLess.Add<StdAnim>(gameObject);
        anim.target = SuckLess.Get(gameObject, "Panel");
        anim.Prepare();
    }

    void OnDestroy()
    {
        // Uses the same condition as the subscription in Start, so the handlers are removed
        // exactly when they were added and the static events stop holding this component.
        if (!AndroidPlugin.Core.IsAmazon())
        {
            MyEventHandler.eventGameServices_onSignInCanceled -= SwitchGPGSstate;
            MyEventHandler.eventGameServices_onSignInFailed -= SwitchGPGSstate;
            MyEventHandler.eventGameServices_onSignInSucceeded -= SwitchGPGSstate;
        }
    }

    /// <summary>
    /// Called at start and on each sign-in event. The login or logout label and both button color
    /// sets are derived from D.HasGameCenter alone.
    /// </summary>
    void SwitchGPGSstate()
    {
        GameObject leaderboard = SuckLess.Get(gameObject, "Leaderboard");
        GameObject achievements = SuckLess.Get(gameObject, "Achievements");
        GameObject gpgs_sign = SuckLess.Get(gameObject, "Google Sign");

        bool connected = D.HasGameCenter();
        Debug.Log("update GPGS state - connected? " + connected);
        string state = "login";
        if (connected)
        {
            state = "logout";
        }

        Translate t = SuckLess.Get<Translate>(gpgs_sign);
        // Translate is rerun only when the id changes, so staying connected across several events
        // leaves logout untouched.
        if (t.id != state)
        {
            t.id = state;
            t.DoRun();
        }

        OldButton leaderboard_button = leaderboard.Get<OldButton>();
        OldButton achievements_button = achievements.Get<OldButton>();
        if (connected)
        {
            leaderboard_button.lbl_color = achievements_button.lbl_color = active;
            leaderboard_button.shadow_color = achievements_button.shadow_color = shadow;
        }
        else
        {
            // When signed out, the captured shadow color becomes the label color and the shadow is
            // set fully transparent.
            leaderboard_button.lbl_color = achievements_button.lbl_color = shadow;
            leaderboard_button.shadow_color = achievements_button.shadow_color = invisible;
        }

        leaderboard_button.DispatchColors();
        achievements_button.DispatchColors();
    }

    void OnBack()
    {
        D.track("Scores/Back");
        Automata.SetStage("Home");
    }
}
