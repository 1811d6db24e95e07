using System;
using UnityEngine;

/// <summary>
/// The fluent form of SimpleTween: it starts by itself, runs the finish action after length
/// seconds and removes itself.
/// </summary>
public class TweenV3 : SimpleTween
{
    public TweenV3 WithLength(float length)
    {
        this.length = length;
        return this;
    }

    public TweenV3 OnFinish(Action onFinish)
    {
        onFinnish = onFinish;
        return this;
    }
}
