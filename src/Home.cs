/*
 * Runs the home screen. Start fires a one-off web request, syncs the sign-in button sprite and,
 * unless IsAmazon reports true, subscribes to the game-services sign-in events, which OnDestroy
 * unsubscribes. It then wires the menu buttons to tracking calls and popups. The sound and
 * language buttons are bound to preference change callbacks so their sprites follow the stored
 * values.
 */
using System.Collections;
using UnityEngine;

public class Home : MonoBehaviour
{
    public UIAtlas atlas;
    public GameObject panel;
    public GameObject icons;
    public GameObject main;
    public GameObject prefab_button;
    public GameObject prefab_small_button;
    public GameObject Play;
    public GameObject MoreGames;
    public GameObject Title;
    public GameObject AppOfDay;
    public GameObject Facebook;
    public GameObject Share;
    public GameObject Settings;
    public string btn_gamecenter_on;
    public string btn_gamecenter_off;

    public UISprite gameCenter_Button;

    // Use this for initialization
    private void Start()
    {
        StartCoroutine("sendBayardrequest");
        SwitchGPGSState();
        if (!AndroidPlugin.Core.IsAmazon()) {
            MyEventHandler.eventGameServices_onSignInCanceled += SwitchGPGSState;
            MyEventHandler.eventGameServices_onSignInFailed += SwitchGPGSState;
            MyEventHandler.eventGameServices_onSignInSucceeded+=SwitchGPGSState;
        }

        // A player who has never played and is not signed in is sent into the sign-in flow
        // automatically.
        if (Pref.I.never_played.v && (!PluginScript.Instance.isSignedIn()))
        {
            //JE VAIS LANCER LA CONNEXION QUI AFFICHERA UNE POPUP POUR DEMANDER /INFORMER.
            PluginScript.Instance.GPGSLogin();
        }

        PluginScript.Instance.showPromo();
        PluginScript.Instance.startAsk4Rate();

        SuckLess.Get(gameObject, "Play").OnClick("play").run = () =>
        {
            D.track("Home/Play");
            // The first Play skips the difficulty popup: it clears the flag, forces EASY, sets
            // normal stats and starts InGame directly; later plays ask for a difficulty.
            if (Pref.I.never_played.v) {
                Pref.I.never_played.v = false;
                Loader.difficulty = Loader.EASY;
                Stats.PlayNormal();
                Automata.Get().ResetStage("InGame");
            }
            else
                Automata.Get().ShowPopup("Difficulty");
        };

        SuckLess.Get(gameObject, "More Games").OnClick().run = () => { D.track("Home/MoreGames"); D.MoreGames(); };
        SuckLess.Get(gameObject, "Language").OnClick().run = () => { D.track("Home/Language");  Automata.Get().ShowPopup("Language"); };
        SuckLess.Get(gameObject, "Facebook").OnClick().run = () => { D.track("Home/Facebook"); D.Facebook(); };
        SuckLess.Get(gameObject, "Share").OnClick().run = () => { D.track("Home/Share"); D.Share(); };

        GameObject games = SuckLess.Get(gameObject, "GameCenter");
       
        games.OnClick("Game Center Click me!").run = () => {
            D.track("Home/GameCenter");
            Automata.I.ShowPopup ("Scores");
		};
        
        Pref pref = Pref.Get();
        GameObject sound = SuckLess.Get(gameObject, "Sound");
        // The click only flips the preference; the sprite is changed by the OnChange callback
        // below, where true selects Btn_SoundOn_Off.
        sound.OnClick().run = () => { 
            pref.sound.v = !pref.sound.v;
            D.track("Home/Sound/" + (pref.sound.v ? "On" : "Off")); 
            D.Log("pref.sound.v: " + pref.sound.v);
        };

        pref.sound.OnChange((bool b) => {
            D.Log("sound onChange");
            sound.Get<UISprite>("Background").spriteName = b ? "Btn_SoundOn_Off" : "Btn_SoundOff_Off"; 
        });

        UISprite lang = SuckLess.Get(gameObject, "Language").Get<UISprite>("Icon");
        // The flag icon is the sprite named Flag_ followed by the language string.
        pref.lang.OnChange((string lg) => {
            lang.spriteName = "Flag_" + lg;
        });
    }

    public void OnBack()
    {
        D.track("Home/Back");
        Automata.Get().ShowPopup("Quit");
    }

    public void OnEnter()
    {
        D.HidePub();
    }

    public void OnLeave()
    {
    }

    private void OnDestroy() {
        // Returns early when PluginScript.Instance is null, leaving the handlers attached.
        if (PluginScript.Instance ==null) return;
        if (!AndroidPlugin.Core.IsAmazon()) {
            MyEventHandler.eventGameServices_onSignInCanceled -= SwitchGPGSState;
            MyEventHandler.eventGameServices_onSignInFailed -= SwitchGPGSState;
            MyEventHandler.eventGameServices_onSignInSucceeded-=SwitchGPGSState;
        }
    }

    private void SwitchGPGSState()
    {
        // When IsAmazon reports true the sprite is left unchanged, matching the subscriptions
        // skipped in Start.
        if (AndroidPlugin.Core.IsAmazon()) 
            return;

        if (AndroidPlugin.GameServices.isSignedIn()) {
            Debug.LogWarning("---JE SUIS CONNECTE !!!!!!!!!!!!!");
            gameCenter_Button.spriteName = "playgamesOn";
        }
        else {
            Debug.LogWarning("---JE SUIS DECONNECTE !!!!!!!!!!!!!");
            gameCenter_Button.spriteName = "playgames";
        }
    }

    /// <summary>
    /// Sends one GET request and logs the response text once it completes; nothing else reads the
    /// result.
    /// </summary>
    private IEnumerator sendBayardrequest()
    {
        var w = new WWW("http://www.tracking.example/trackapp/wordgame");
        yield return w;

        if (w.isDone) {
            Debug.Log("Dalrevan Request : "+ w.text);
        }
    }
}
