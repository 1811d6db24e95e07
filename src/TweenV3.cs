using System;
using UnityEngine;

/// <summary>
/// Fluent tween: run gets the progress 0..1 over length seconds, then the finish action runs and
/// the component removes itself. It starts by itself when Init was not called.
/// </summary>
public class TweenV3 : Tween<Vector3>
{
    public float length = 1.0f;
    public Action<float> run = dt => { };
    Action onFinish = () => { };
    float start;
    bool started;

    public TweenV3 WithLength(float length)
    {
        this.length = length;
        return this;
    }

    public TweenV3 OnFinish(Action onFinish)
    {
        this.onFinish = onFinish;
        return this;
    }

    public void Init()
    {
        run(0.0f);
        start = Time.time;
        started = true;
    }

    void Start()
    {
        if (started) return;
        start = Time.time;
        started = true;
    }

    void Update()
    {
        float t = (Time.time - start) / length;
        if (t > 1.0f)
        {
            run(1.0f);
            onFinish();
            Destroy(this);
        }
        else
        {
            run(t);
        }
    }
}
