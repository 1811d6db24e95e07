/*
 * Slides a target object between a start position and its resting position along an ease-out-back
 * curve over 0.4 seconds. Setting target records the object's current position as the end point,
 * and Prepare then moves the object to from. OnEnter plays from start to end, and OnLeave plays
 * the same curve backwards. Each does this by adding a SimpleTween to the target.
 */
using UnityEngine;

public class StdAnim : MonoBehaviour
{
    GameObject _target;

    public GameObject target
    {
        get { return _target; }
        set {
            _target = value;
            to = value.transform.localPosition;
        }
    }

    /// <summary>
    /// By default the start point is one screen height up.
    /// </summary>
    public Vector3 from = new Vector3(0, Screen.height, 0);
    public Vector3 to = Vector3.zero;

    public void Prepare()
    {
        target.transform.localPosition = from;
    }

    void Init() 
    {
        // Falls back to animating this object itself. Assigning through the property also takes
        // its current position as the end point.
        if (target == null)
        {
            target = gameObject;
        }
    }

    void OnEnter()
    {
        D.Log ("STD_ANIM -- OnEnter: " + gameObject);
        Init();

        SimpleTween st = target.Add<SimpleTween>();
        st.length = .4f;
        st.run = dt => {
            target.transform.localPosition = Tween<Vector3>.LinearV3(Interpolate(dt), from, to);
        };
        st.Init();
    }

    void OnLeave()
    {
        D.Log ("STD_ANIM -- OnLeave: " + gameObject);
        Init();

        SimpleTween st = target.Add<SimpleTween>();
        st.length = .4f;
        st.run = dt => {
            target.transform.localPosition = Tween<Vector3>.LinearV3(Interpolate(1 - dt), from, to);
        };
        st.Init();
    }

    public float Interpolate(float dt)
    {
        // easeOutBack
        float scale = dt;
        // The curve gives 0 at dt 0 and 1 at dt 1 but overshoots in between. For example, at dt
        // 0.5 the scale is -0.5, so the result is 0.25 times (-1.3 plus 1.6), plus 1, which is
        // 1.075.
        float tension = 1.6f;
        scale--;
        return scale * scale * ((tension + 1) * scale + tension) + 1;

    }

    public static void On(GameObject g)
    {
        // Animates the object returned by g.FindWith<UIPanel>() and moves it straight to the
        // default start.
        StdAnim a = g.Add<StdAnim>();
        a.target = g.FindWith<UIPanel>();
        a.Prepare();
    }
}
