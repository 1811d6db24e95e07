using UnityEngine;
using System;

/// <summary>
/// Runs the action once the owning panel has no TweenV3 or SimpleTween left, then removes itself.
/// </summary>
public class AfterTween : MonoBehaviour {
  public Action run = () => {};
  float start;
	// Use this for initialization
	void Start () {
    start = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
    // Waits 0.1 s so a tween added in the same frame is seen before the check.
    if (Time.time - start < 0.1f) return;
    // Throws if no UIPanel is found.
    var q = SuckLess.FindFirst<UIPanel>(gameObject).gameObject;
    if (SuckLess.Get<TweenV3>(q) != null) return;
    if (SuckLess.Get<SimpleTween>(q) != null) return;
    run();
    Destroy(this);
  }
}
