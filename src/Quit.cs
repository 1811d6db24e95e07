/*
 * Drives the quit dialog, and each button is tracked before it acts. Yes exits the application, No
 * goes through OnBack to the Home stage, and Other Games shows the plugin's other games. The panel
 * is prepared one UI width to the left, so entering the stage slides it into place.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
    GameObject yes;
    GameObject no;
    GameObject other_games;

    void Start()
    {
        GameObject panel = SuckLess.Get(gameObject, "Panel");

        yes = SuckLess.Get(gameObject, "Yes");
        no = SuckLess.Get(gameObject, "No");
        other_games = SuckLess.Get(gameObject, "Other Games");

        Vector3 size = SuckLess.Size(panel, false);

        yes.OnClick().run = () => {
            D.track("Quit/Yes");
            Application.Quit();
        };
        no.OnClick().run = () => {
            D.track("Quit/No");
            OnBack();
        };
        other_games.OnClick().run = () => {
            D.track("Quit/OtherGames");
            PluginScript.Instance.showOtherGames();
        };

        StdAnim anim = SuckLess.Add<StdAnim>(gameObject);
        anim.target = panel;
        // Setting target just above stored the panel's resting position as the end point, so from
        // has to be set after it.
        anim.from = SuckLess.WithX(panel.transform.localPosition, - UI_OLD.width);
        anim.Prepare();
    }

    public void OnBack()
    {
        D.track("Quit/Back");
        Automata.SetStage("Home");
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
