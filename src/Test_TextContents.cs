/*
 * Checks translation files one language per frame. For each code it loads string-<code>, counts
 * keys with no text and keys whose text lacks the XX or XXX placeholder, and stores a pass rate.
 * RunTest sizes the result arrays and starts the coroutine; nothing is checked until it is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class Test_TextContents : MonoBehaviour
{
    public Test_TextContents I;
    public string[] langs = { "da", "el", "en", "fr", "id", "ja", "ko", "no", "pt", "ru", "sv", "th", "zh-rCN", "es", "fi", "hu", "it", "ro", "tr" };

    public float[] tests;
    public int[] errors;
    public int[] totals;

    string[] fields = {
        "01_word",
        "Play",
        "buy_coins",
        "choose_difficulty",
        "continue",
        "descr_buy_coins",
        "exit",
        "good_job_0",
        "good_job_1",
        "good_job_2",
        "good_job_3",
        "hard",
        "languages",
        "more_games",
        "n_words",
        "new_game",
        "next",
        "no",
        "normal",
        "other_games",
        "pause",
        "quit",
        "share",
        "shop",
        "show_solution",
        "time_over",
        "title_buy_coins",
        "yes",
    };

    /// <summary>
    /// Keys whose text must contain XX; those in XXX must contain XXX. A text containing XXX also
    /// passes the XX check.
    /// </summary>
    string[] XX = {
        "01_word",
        "n_words",
    };

    string[] XXX = {
        "descr_buy_coins",
        "title_buy_coins",
    };


    public Test_TextContents()
    {
        I = this;
    }

    public void Start()
    {
        // Overwrites any inspector values with the built-in lists and clears old results, so every
        // run tests the same codes and keys.
        this.tests = null;
        this.errors = null;
        this.totals = null;
        this.langs = new string[] { "da", "el", "en", "fr", "id", "ja", "ko", "no", "pt", "ru", "sv", "th", "zh-rCN", "es", "fi", "hu", "it", "ro", "tr" };
        this.fields = new string[] {
        "01_word",
        "Play",
        "buy_coins",
        "choose_difficulty",
        "continue",
        "descr_buy_coins",
        "exit",
        "good_job_0",
        "good_job_1",
        "good_job_2",
        "good_job_3",
        "hard",
        "languages",
        "more_games",
        "n_words",
        "new_game",
        "next",
        "no",
        "normal",
        "other_games",
        "pause",
        "quit",
        "share",
        "shop",
        "show_solution",
        "time_over",
        "title_buy_coins",
        "yes",
    };

        XX = new string[] {
        "01_word",
        "n_words",
    };

        XXX = new string[] {
        "descr_buy_coins",
        "title_buy_coins",
    };
    }


    public void RunTest()
    {
        int n = langs.Length;
        totals = new int[n];
        errors = new int[n];
        tests = new float[n];

        // The result arrays are indexed like langs, with one slot per language.
        StartCoroutine(EnumRun());
    }

    public IEnumerator EnumRun()
    {
        int i = 0;
        foreach (var lg in langs)
        {
            Test(i, lg);
            // Each language has 32 checks (28 keys, plus 2, plus 2); 4 errors gives 100 - 400 / 32
            // = 87.5.
            tests[i] = 100f - 100f * errors[i] / totals[i];
            i++;
            yield return 0;
        }
    }

    private void Test(int i, string lg)
    {
        // Sets lang and loads the file directly, skipping SetLanguage, so fonts are not refreshed.
        // After the run the table holds the last code in langs.
        BaseTextManager.Instance.lang = lg;
        BaseTextManager.LoadLanguage("string-" + lg);
        EveryFieldsExists(i);
        FieldsWithXX(i);
    }

    private void EveryFieldsExists(int i)
    {
        foreach (var field in fields)
        {
            var text = BaseTextManager.GetText(field);
            if (text == null)
            {
                Debug.LogError("[TEST] " + field + " has no translation in " + BaseTextManager.Instance.lang);
                errors[i]++;
            }
            totals[i]++;
        }
    }

    private void FieldsWithXX(int i)
    {
        FieldsWith(i, XX, "XX");
        FieldsWith(i, XXX, "XXX");
    }

    private void FieldsWith(int i, string[] fs, string pattern)
    {
        string MAGIC = "{{MAGIC}}";
        foreach (var field in fs)
        {
            // A missing key counts as a text without the pattern.
            var text = BaseTextManager.GetText(field) ?? "";
            // Counts as found only when the pattern occurs, since only then does the marker
            // appear.
            string rep = text.Replace(pattern, MAGIC);
            if (!rep.Contains(MAGIC))
            {
                Debug.LogError("[TEST] " + field + " has no " + pattern + " in " + BaseTextManager.Instance.lang + " : " + ShowBytes(pattern) + " ... " + ShowBytes(rep));
                errors[i]++;
            }
            totals[i]++;
        }
    }

    private string ShowBytes(string v)
    {
        var bytes = System.Text.Encoding.UTF8.GetBytes(v);
        // Prints UTF-8 byte values, so XX shows as 88,88 and characters that look alike but differ
        // show different bytes.
        return string.Join(",", SuckLess.Map(bytes, (byte a) => { return "" + a; }));
    }
}
