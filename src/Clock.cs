using UnityEngine;

/// <summary>
/// Round clock in the HUD: shows the time left, takes the stars away as time runs and ends the
/// round when maximum seconds have passed.
/// </summary>
public class Clock : MonoBehaviour
{
    public int maximum = 60;
    public Timer timer;
    public Stars stars;
    public GameObject elapsing;
    public bool initialized;
    public bool solved;
    public bool timeover;
    bool ticking;

    public void Init()
    {
        if (stars == null) stars = gameObject.FindFirst<Stars>();
        if (elapsing == null) elapsing = gameObject.RecChild("Elapsing");
        timer = new Timer(true);
        solved = timeover = ticking = false;
        for (int i = 0; i < 3; i++) stars.SetState(i, false, true);
        initialized = true;
    }

    void Update()
    {
        if (!initialized || solved) return;
        // A win is being shown: the round is over for the clock too.
        if (Automata.I.EndGame.is_endgame) { solved = true; return; }

        float t = timer.Elapsed();
        UILabel label = elapsing == null ? null : elapsing.FindFirst<UILabel>();
        if (label != null) label.text = (maximum - t).ShowTime();

        // The third star goes at a quarter of the time, the second at half, the first at three quarters.
        if (t >= maximum / 4f) stars.SetState(2, true);
        if (t >= maximum / 2f) stars.SetState(1, true);
        if (t >= 3 * maximum / 4f) stars.SetState(0, true);

        if (!ticking && t >= maximum - 5)
        {
            ticking = true;
            if (Sounds.I != null && !Sounds.I.Clock.isPlaying) Sounds.I.Clock.P();
        }

        if (t >= maximum)
        {
            timeover = solved = true;
            timer.Pause();
            SuckLess.Get<EndGame>(Automata.Get().endgame).Init();
            Automata.Get().ShowPopup("EndGame");
        }
    }
}
