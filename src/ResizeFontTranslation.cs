/*
 * On Start, shrinks and moves this object's transform for the current language. Each language has
 * a percent, applied to x and y scale only when below 100. Japanese, Korean and Chinese also have
 * a fixed local Y, applied when it is not the sentinel -1.111111.
 */
using UnityEngine;

public class ResizeFontTranslation : MonoBehaviour
{
    /// <summary>
    /// Percent of the current scale: 70 turns a scale of (1, 1) into (0.7, 0.7). A value of 100 or
    /// more leaves the scale alone, so these can only shrink.
    /// </summary>
    public float JapaneseResize = 100, FrenchResize = 100, KoreanResize = 100, ChineseResize = 70, PTBRResize = 100, GermanResize = 100, SpanishResize = 100, CzechResize = 100, RussianResize = 100;
    /* same than before but to change Y */
    public float YJapanese = -1.111111f, YKorean = -1.111111f, YChinese = -1.111111f;

    /// <summary>
    /// Multiplies the current scale, so each extra call shrinks again: 70 gives 0.7, then 0.49.
    /// </summary>
    public void resize()
    {
        // French is tested on its own; the chain below then picks at most one other branch by
        // exact code.
        if (BaseTextManager.GetLang() == "fr" && FrenchResize < 100)
        {
            transform.localScale = new Vector3(transform.localScale.x * (FrenchResize / 100), transform.localScale.y * (FrenchResize / 100), transform.localScale.z);
        }
        if (BaseTextManager.GetLang() == "ja")
        {
            if (JapaneseResize < 100)
            {
                transform.localScale = new Vector3(transform.localScale.x * (JapaneseResize / 100), transform.localScale.y * (JapaneseResize / 100), transform.localScale.z);
            }
            // The sentinel compare is exact, so any other value, 0 included, moves the object to
            // that Y.
            if (YJapanese != -1.111111f)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, YJapanese, transform.localPosition.z);
            }
        }
        else if (BaseTextManager.GetLang() == "ko")
        {
            if (KoreanResize < 100)
            {
                transform.localScale = new Vector3(transform.localScale.x * (KoreanResize / 100), transform.localScale.y * (KoreanResize / 100), transform.localScale.z);
            }
            if (YKorean != -1.111111f)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, YKorean, transform.localPosition.z);
            }
        }
        else if (BaseTextManager.GetLang() == "pt-rBR")
        {
            if (PTBRResize < 100)
            {
                transform.localScale = new Vector3(transform.localScale.x * (PTBRResize / 100), transform.localScale.y * (PTBRResize / 100), transform.localScale.z);
            }
        }
        else if (BaseTextManager.GetLang() == "de")
        {
            if (GermanResize < 100)
            {
                transform.localScale = new Vector3(transform.localScale.x * (GermanResize / 100), transform.localScale.y * (GermanResize / 100), transform.localScale.z);
            }
        }
        else if (BaseTextManager.GetLang() == "es")
        {
            if (SpanishResize < 100)
            {
                transform.localScale = new Vector3(transform.localScale.x * (SpanishResize / 100), transform.localScale.y * (SpanishResize / 100), transform.localScale.z);
            }
        }
        else if (BaseTextManager.GetLang() == "cs")
        {
            if (CzechResize < 100)
            {
                transform.localScale = new Vector3(transform.localScale.x * (CzechResize / 100), transform.localScale.y * (CzechResize / 100), transform.localScale.z);
            }
        }
        else if (BaseTextManager.GetLang() == "ru")
        {
            if (RussianResize < 100)
            {
                transform.localScale = new Vector3(transform.localScale.x * (RussianResize / 100), transform.localScale.y * (RussianResize / 100), transform.localScale.z);
            }
        }
        else if (BaseTextManager.GetLang() == "zhcn")
        {
            if (ChineseResize < 100)
            {
                transform.localScale = new Vector3(transform.localScale.x * (ChineseResize / 100), transform.localScale.y * (ChineseResize / 100), transform.localScale.z);
            }
            if (YChinese != -1.111111f)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, YChinese, transform.localPosition.z);
            }
        }
    }

    // Use this for initialization
    void Start ()
    {
        // GetLang creates the text manager when none exists, so a language is set before these
        // checks.
        resize();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
