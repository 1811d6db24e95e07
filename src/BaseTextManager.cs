/*
 * Loads one language's texts from a Resources text asset into a static key-to-text table and
 * answers lookups from it. On Awake the device language picks a code. SetLanguage turns that code
 * into the file name string-<code>, LoadLanguage parses msgid/msgstr pairs from Languages/<name>,
 * and SetLanguage then asks LoadingFontsScript to swap fonts. GetText and GetLang reach the
 * component through Instance, which creates a GameObject carrying it when none exists. The table
 * is shared by all callers and holds only the last language loaded.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class BaseTextManager : MonoBehaviour
{
    private static BaseTextManager instance;
    /// <summary>
    /// Static, so all callers share one table; each LoadLanguage call that finds its file empties
    /// and refills it.
    /// </summary>
    private static Hashtable textTable;
    /// <summary>
    /// lang is the code last requested and changes with SetLanguage; real_lang keeps the code
    /// picked from the device in Awake.
    /// </summary>
    public string lang = "en";
    public string real_lang = "en";

    private BaseTextManager()
    {
        // Runs when Unity creates the component, so the Instance getter finds the new component in
        // instance.
        instance = this;
    }

    /// <summary>
    /// Last file name passed to LoadLanguage; Instance reloads it when it has to create a new
    /// manager.
    /// </summary>
    static string _filename = string.Empty;

    private void Awake()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Danish: lang = "da"; break;
            case SystemLanguage.German: lang = "de"; break;
            case SystemLanguage.Greek: lang = "el"; break;
            case SystemLanguage.English: lang = "en"; break;
            case SystemLanguage.Spanish: lang = "es"; break;
            case SystemLanguage.Finnish: lang = "fi"; break;
            case SystemLanguage.French: lang = "fr"; break;
            case SystemLanguage.Hungarian: lang = "hu"; break;
            case SystemLanguage.Indonesian: lang = "id"; break;
            case SystemLanguage.Italian: lang = "it"; break;
            case SystemLanguage.Japanese: lang = "ja"; break;
            case SystemLanguage.Korean: lang = "ko"; break;
            case SystemLanguage.Norwegian: lang = "no"; break;
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese: //either traditional or simplified
                lang = "zh-rCN";
                break;
            case SystemLanguage.Polish: lang = "pl"; break;
            case SystemLanguage.Portuguese: lang = "pt"; break;
            case SystemLanguage.Romanian: lang = "ro"; break;
            case SystemLanguage.Russian: lang = "ru"; break;
            case SystemLanguage.Swedish: lang = "sv"; break;
            case SystemLanguage.Thai: lang = "th"; break;
            case SystemLanguage.Turkish: lang = "tr"; break;
            default: lang = "default"; break;
        }
        // Languages with no case fall back to English.
        if (lang == "default") lang = "en";
        
        real_lang = lang;

        SetLanguage(lang);
    }

    public void SetLanguage(string lg)
    {
        lang = lg;
        _filename = "string-" + lg;
        LoadLanguage(_filename);
        // Refresh reads the new code through GetLang, so lang must be set first, as on the first
        // line; LoadingFontsScript.I must already exist.
        LoadingFontsScript.I.Refresh();
    }

    public bool SupportedLanguage(string lg){
        // Checks only that the asset exists, without parsing it; for example, fr looks for
        // Languages/string-fr.
        string filename = "Languages/string-" + lg;
		TextAsset textlg = (TextAsset)Resources.Load(filename, typeof(TextAsset));
		return textlg != null;
    }

    /// <summary>
    /// get the singleton instance
    /// </summary>
    public static BaseTextManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("Default TextManager");
                instance = (BaseTextManager)go.AddComponent(typeof(BaseTextManager));

                if(_filename != string.Empty)
                    LoadLanguage(_filename);
            }
            return instance;
        }
    }


	/// <summary>
	/// get the singleton instance
	/// </summary>
	public static BaseTextManager GetInstance()
    {
        return Instance;
    }

    public static string GetLang()
    {
        return Instance.lang;
    }

    /// <summary>
    /// open language file
    /// </summary>
    /// <param name="filename">Name of language file (without extension)</param>
    public static bool LoadLanguage(string filename)
    {
        Debug.Log("LoadLanguage " + filename);

        _filename = filename;

        // Makes sure a manager component exists before the table is touched.
        GetInstance();

		if (filename == null)
        {
            Debug.LogError("[TextManager] loading default language.");
            textTable = null;
            return false;
        }

		string path = "Languages/" + filename;

        /* read a file as TextAsset (only for Resources folder)
         * default encode is UTF8*/
		TextAsset textlg = (TextAsset)Resources.Load(path, typeof(TextAsset));
        // When the file is missing, the previous table is left as it was and false is returned.
        if (textlg == null) {
            Debug.LogError("[TextManager] " + path + " file not found.");
            return false;
        }
		
        if (textTable == null)
            textTable = new Hashtable();

        // Entries from the previous language are dropped, so lookups only see this file.
        textTable.Clear();
        StringReader sr = new StringReader(textlg.text);

        string msgid = null;
		string msgstr = null;

		string readLine;

		// True while a msgstr spans lines. It is set when a msgstr line does not end with an
		// unescaped quote, and cleared when a later line does.
		bool backslashes = false;
		// eg : msgstr "some thing\"
        // at .Trim(), in " and \" .
        // end if end with ", not with \"

        while ((readLine = sr.ReadLine()) != null)
        {
            
			// Continuation lines stay untrimmed, so their spaces remain part of the text.
			if(!backslashes) readLine = readLine.Trim();

			if (readLine.StartsWith("msgid \""))
            {
				// Drops the 7-character prefix and the closing quote: msgid "Play" (12 chars)
				// gives Substring(7, 4) = Play.
				msgid = readLine.Substring(7, readLine.Length - 8);
			}
            else if (readLine.StartsWith("msgstr \""))
            {
                
                // For msgstr "Jouer" (14 chars) this takes Substring(8, 5) = Jouer; msgstr ""
                // gives an empty text, which GetText later treats as missing.
                if (readLine.EndsWith("\"") && !readLine.EndsWith("\\\"")) {
					//at .Trim(), in " and \" .
					// end if end with ", not with \"
                    msgstr = readLine.Substring(8, readLine.Length - 9);
					backslashes = false;
				}
				 else {
                    // Keeps everything after the opening quote and waits for more lines.
                    msgstr = readLine.Substring(8, readLine.Length - 8);
					backslashes = true;
				}
			 } else if (backslashes)
            {
				if (readLine.EndsWith("\"") && !readLine.EndsWith("\\\"")) {
					// The pieces are joined with no newline between them; only the closing quote
					// is cut.
					msgstr += readLine.Substring(0, readLine.Length - 1);
					backslashes = false;
				} else {
					msgstr += readLine.Substring(0, readLine.Length);
					backslashes = true;
				}
			} else if (msgid != null && msgstr != null) {
				backslashes = false;
                textTable.Add(msgid, msgstr);
                msgstr = null;
                msgid = null;
            }
        
        }
        // The last pair may end the file with no line after it.
        if (msgid != null && msgstr != null)
            textTable.Add(msgid, msgstr);

        sr.Close();

        return true;
    }

    /// <summary>
    /// get the text string(so it's simple)
    /// </summary>
    /// <param name="key">msgid</param>
    /// <returns>text</returns>
    public static string GetText(string key)
    {
        // Real line breaks in the key become the escaped form the file stores, and stored escapes
        // become line breaks again in the result.
        key = key.Replace("\n", "\\n");
        GetInstance();
        string o;
		if (key != null && textTable != null && textTable.ContainsKey(key))
        {
            o = (string)textTable[key];
            // An empty translation returns null, the same as a missing key or an unloaded table.
            if (o.Length > 0)
            {
                return o.Replace("\\n", "\n");
            }
        }

		return null;
    }
}
