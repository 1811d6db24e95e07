using UnityEngine;

/// <summary>
/// Root of the scene: its children are the stages. One main stage (Home, or InGame with the HUD)
/// is shown, with at most one popup over it in current.
/// </summary>
public class Automata : MonoBehaviour
{
    static Automata instance;
    public static Automata I { get { return instance; } }
    public static Automata Get() { return instance; }

    public GameObject current, hud, ingame, endgame, shop;
    public GameObject[] scenes;
    public EndGame EndGame { get { return endgame.Get<EndGame>(); } }

    GameObject stage;
    GameObject template;

    void Awake()
    {
        instance = this;
        var list = new System.Collections.Generic.List<GameObject>();
        foreach (Transform t in transform) list.Add(t.gameObject);
        scenes = list.ToArray();
        hud = gameObject.Get("HUD");
        endgame = gameObject.Get("EndGame");
        shop = gameObject.Get("Shop");
        // The scene's InGame stays inactive as the model of every round.
        template = ingame = gameObject.Get("InGame");
    }

    void Update()
    {
        // Every stage has run Start during the first frame; then the game shows Home.
        if (current == null) SetStage("Home");
    }

    GameObject Stage(string name)
    {
        foreach (GameObject g in scenes) if (g.name == name) return g;
        return null;
    }

    static void Send(GameObject g, string message)
    {
        g.BroadcastMessage(message);
    }

    void Leave()
    {
        if (current == null) return;
        if (current != stage) Send(current, "OnLeave");
        Send(stage, "OnLeave");
        if (stage == ingame) Send(hud, "OnLeave");
    }

    public static void SetStage(string name)
    {
        Automata a = instance;
        a.Leave();
        foreach (GameObject g in a.scenes)
            g.SetActive(g.name == name || (name == "InGame" && g == a.hud));
        a.stage = a.current = a.Stage(name);
        Send(a.stage, "OnEnter");
        if (a.stage == a.ingame) Send(a.hud, "OnEnter");
    }

    /// <summary>
    /// Opens a popup over the stage. A popup replaced by another gets no OnLeave (Pause sends it
    /// itself before it opens the shop).
    /// </summary>
    public void ShowPopup(string name)
    {
        if (current != stage) current.SetActive(false);
        current = Stage(name);
        current.SetActive(true);
        Send(current, "OnEnter");
    }

    public static void BackToGame()
    {
        Automata a = instance;
        if (a.current != a.stage) {
            Send(a.current, "OnLeave");
            a.current.SetActive(false);
        }
        a.current = a.stage;
        Send(a.stage, "OnEnter");
        a.hud.Get<HUD>().clock.timer.Continue();
    }

    /// <summary>
    /// Starts the stage afresh: InGame is copied anew from the scene's model, so a round starts with
    /// its components as the scene first had them.
    /// </summary>
    public void ResetStage(string name)
    {
        if (name == "InGame") {
            GameObject old = ingame;
            ingame = Instantiate(template);
            ingame.name = name;
            ingame.transform.parent = transform;
            scenes[System.Array.IndexOf(scenes, old)] = ingame;
            if (old != template) {
                if (stage == old) { Leave(); current = null; }
                old.SetActive(false);
                Destroy(old);
            }
        }
        SetStage(name);
    }

    public void OnBack()
    {
        current.SendMessage("OnBack");
    }
}
