/*
 * On Start, gives the label a language-specific font for Japanese, Chinese or Korean when one is
 * assigned, then replaces the label's text with its translation.
 */
using UnityEngine;

public class TranslationCCText : MonoBehaviour
{
    public UIFont FontJap;
    public UIFont FontChinese;
    public UIFont FontKorean;
   public bool translateMe = true;


	// Use this for initialization
	void Start ()
    {
        init();
	}

    public void init()
    {
        string Lang = BaseTextManager.GetLang();
        if (GetComponent<UILabel>() != null)
        {
            if (Lang == "ja")
            {
                if (FontJap != null)
                {
                    GetComponent<UILabel>().font = FontJap;
                }
            }
            else if (Lang == "zhcn")
            {
                if (FontChinese != null)
                {
                    GetComponent<UILabel>().font = FontChinese;
                }
            }
            else if (Lang == "ko")
            {
                if (FontKorean != null)
                {
                    GetComponent<UILabel>().font = FontKorean;
                }
            }
            if (translateMe)
            {
                if (GetComponent<UILabel>() != null)
                {
                    string txtPrev = GetComponent<UILabel>().text;
                    // The current text is the key, so init expects the untranslated key in the
                    // label. A missing or empty translation sets the text to null.
                    GetComponent<UILabel>().text = BaseTextManager.GetText(txtPrev);
                }
            }
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
