using UnityEngine;

/// <summary>
/// Game-time stopwatch (Time.time) that leaves out the spans spent paused.
/// </summary>
public class Timer
{
    float start;
    float paused_at;
    bool paused;

    public Timer(bool running)
    {
        start = paused_at = Time.time;
        paused = !running;
    }

    public float Elapsed()
    {
        return (paused ? paused_at : Time.time) - start;
    }

    public void Pause()
    {
        if (paused) return;
        paused = true;
        paused_at = Time.time;
    }

    public void Continue()
    {
        if (!paused) return;
        paused = false;
        start += Time.time - paused_at;
    }
}
