using UnityEngine;

/// <summary>
/// Big countdown of a bonus in use: Use shows it for that many seconds, then it hides itself.
/// </summary>
public class BonusClock : MonoBehaviour
{
    float start;
    float length;
    UILabel label;

    public void Use(float seconds)
    {
        gameObject.SetActive(true);
        start = Time.time;
        length = seconds;
        Show();
    }

    void Update()
    {
        if (Time.time - start >= length) gameObject.SetActive(false);
        else Show();
    }

    void Show()
    {
        if (label == null) label = gameObject.FindFirst<UILabel>();
        if (label != null) label.text = "" + (int)Mathf.Ceil(length - (Time.time - start));
    }
}
