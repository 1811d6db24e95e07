/*
 * Dims the screen behind a popup. Start stretches the "BG Popup" child to the screen's pixel size.
 * OnEnter and OnLeave tween the first UIPanel's alpha up to or down from 0.5 over a tween length
 * of 0.6.
 */
using UnityEngine;

public class Opaque : MonoBehaviour
{
    void Start()
    {
        var bg = gameObject.RecChild("BG Popup");

        bg.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
    }

    public void OnLeave()
    {
        var p = gameObject.FindFirst<UIPanel>();
        var tw = gameObject.Add<TweenV3>();
        tw.length = 0.6f;
        tw.run = (dt) => {
            dt = 1 - dt;
            p.alpha = dt * 0.5f;
        };
        tw.Init();
    }

    public void OnEnter()
    {
        var p = gameObject.FindFirst<UIPanel>();
        var tw = gameObject.Add<SimpleTween>();
        tw.length = 0.6f;
        tw.run = (dt) => {
            p.alpha = dt * 0.5f;
        };
    }
}
