/*
 * Calls run every frame with progress from 0 to 1 over length seconds, counted from start. After
 * the end it calls run(1) and then onFinnish, and removes itself.
 */
using System;
using UnityEngine;

public class SimpleTween : MonoBehaviour
{
    public float length = 1.0f;
    public float start;
    public Action<float> run = dt => { };
    public Action onFinnish = () => {};

    void Update()
    {
        float t = (Time.time - start) / length;
        // Negative progress means start is in the future, so nothing runs yet.
        if (t < 0.0f) return;
        if (t > 1.0f)
        {
            run(1.0f);
            onFinnish();
            Destroy(this);
        }
        else
        {
            run(t);
        }
    }

    void OnEnter()
    {
        Start();
    }

    void OnLeave()
    {
        Start();
    }

    public void Start()
    {
        start = Time.time;
    }

    public void Init()
    {
        // Applies progress 0 at once, before the timing restarts.
        run(0.0f);
        Start();
    }
}
