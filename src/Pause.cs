/*
 * Wires the pause menu's buttons. Sound toggles the persisted preference, Shop leaves this menu
 * and opens the Shop popup, and Exit switches to the Home stage. Continue returns to the game, and
 * Other Games calls the plugin. The panel is set to slide in from one panel width to the left, and
 * entering or leaving the menu calls D.ShowPub(1) or D.HidePub().
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    GameObject exit;
    GameObject back;
    GameObject other_games;

    void Start()
    {
        var bg = this.gameObject.Get("Panel");

        var pref = Pref.Get();

        var sound = this.gameObject.Get("Sound");
        sound.OnClick().run = () => {
            pref.sound.v = !pref.sound.v;
            D.track("Pause/Sound/" + (pref.sound.v ? "On" : "Off"));
            D.Log("pref.sound.v: " + pref.sound.v);
        };
        // OnChange assigns through the onChange setter, which runs the new handler at once, so the
        // icon matches the stored setting as soon as the menu starts.
        pref.sound.OnChange((b) => {
            D.Log("sound onChange");
            sound.Get<UISprite>("Background").spriteName = b ? "Btn_SoundOnBlue_Off" : "Btn_SoundOffBlue_Off";
        });

        var shop = this.gameObject.Get("Shop");
        shop.OnClick().run = () => {
            D.track("Pause/Shop");
            gameObject.SendMessage("OnLeave");
            Automata.Get().ShowPopup("Shop");
        };
        exit = this.gameObject.Get("Exit");
        back = this.gameObject.Get("Continue");
        other_games = this.gameObject.Get("Other Games");

        back.OnClick().run = OnBack;
        exit.OnClick().run = () => {
            D.track("Pause/Exit");
            Automata.SetStage("Home");
        };
        other_games.OnClick().run = () => {
            D.track("Pause/OtherGames");
            PluginScript.Instance.showOtherGames();
        };

        var size = bg.Size();
        var anim = this.gameObject.Add<StdAnim>();
        anim.target = bg;
        anim.from = bg.transform.localPosition.WithX(-size.x);
        anim.Prepare();
    }

    public void OnBack()
    {
        D.track("Pause/Back");
        Automata.BackToGame();
    }

    public void OnEnter()
    {
        D.ShowPub(1);
    }

    public void OnLeave()
    {
        D.HidePub();
    }
}
