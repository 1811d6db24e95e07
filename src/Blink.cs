using UnityEngine;

/// <summary>
/// Makes the widget of its object blink between min_alpha and 1, steps times over scale seconds,
/// then leaves it opaque and removes itself.
/// </summary>
public class Blink : MonoBehaviour
{
    public float scale = 1f;
    public float min_alpha = 0.2f;
    public int steps = 3;
    public Timer timer;
    UIWidget widget;

    void Start()
    {
        if (timer == null) timer = new Timer(true);
        widget = GetComponent<UIWidget>();
        if (widget == null) widget = gameObject.FindFirst<UIWidget>();
    }

    void Update()
    {
        float t = timer.Elapsed() / scale;
        if (widget == null || t >= 1f)
        {
            if (widget != null) widget.alpha = 1f;
            Destroy(this);
            return;
        }
        // Each step fades down to min_alpha and back up to 1.
        float phase = t * steps - Mathf.Floor(t * steps);
        float k = phase < 0.5f ? 1f - 2f * phase : 2f * phase - 1f;
        widget.alpha = min_alpha + (1f - min_alpha) * k;
    }
}
