using UnityEngine;

/// <summary>
/// Puts the translation of id on the label of its object, and again whenever the language changes.
/// </summary>
public class Translate : MonoBehaviour
{
    public string id;
    string lang;

    void Start()
    {
        DoRun();
    }

    void Update()
    {
        if (lang != BaseTextManager.GetLang()) DoRun();
    }

    public void DoRun()
    {
        lang = BaseTextManager.GetLang();
        if (id.IsEmpty()) return;
        UILabel label = GetComponent<UILabel>();
        if (label == null) label = gameObject.Get<UILabel>("Label");
        if (label != null) label.text = Of(id, true);
    }

    /// <summary>
    /// The text for key, or with fallback set the key itself when there is none.
    /// </summary>
    public static string Of(string key, bool fallback)
    {
        string s = key == null ? null : BaseTextManager.GetText(key);
        return s == null && fallback ? key : s;
    }
}
