/*
 * Loads the word dictionary for the current language and serves random words from it. Init reloads
 * the binary dictionary only when none is loaded or the preferred language has changed. RandomWord
 * calls Init, draws a small or big word according to difficulty, and refuses any word among the
 * last 100 it returned. CreateBinary converts a text dictionary: it upper-cases and normalises
 * each line, keeps lines with 4 to 10 pipe-separated fields, writes them out as text and saves the
 * resulting Dict as a .bytes resource.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class Loader : MonoBehaviour
{
    public static string words_lang = null;
    public static Dict words = null;
    public static int difficulty = 0;
    public void Start()
    {
    }

    public static bool make_all_has_run = false;
    public static void Init()
    {
        // Reuse needs a loaded dictionary and a matching language, so switching the language
        // reloads on the next call.
        if (words != null && words_lang == Pref.I.lang.v) return;
        words_lang = Pref.I.lang.v;
        words = ReadFile(words_lang);
    }

    static void MakeAll()
    {
        CreateBinary("ru");
    }

    public static Dict ReadFile(string name)
    {
        var f = Resources.Load(name) as TextAsset;
        var s = new MemoryStream(f.bytes);
        var d = Dict.Load(s);
        s.Close();
        return d;
    }

    public static string[][] CreateBinary(string name)
    {
        var txtasset = (TextAsset)Resources.Load("dict/" + name, typeof(TextAsset));

        StringReader reader = new StringReader(txtasset.text);
        var words = new List<string[]>();
        var d = new Dict();

        var fs = new FileStream("Assets/Resources/allcaps/" + name + ".txt", FileMode.Create);
        var sw = new StreamWriter(fs);

        while (true) {
            var line = reader.ReadLine();
            if (line == null) break;
            line = line.ToUpper();
            // FormC composes a base letter and its combining mark into one character before the
            // line is split.
            line = line.Normalize(NormalizationForm.FormC);
            var ws = line.Split('|');
            // Lines with fewer than 4 or more than 10 fields are dropped from both the text output
            // and the Dict.
            if (ws.Length < 4 || ws.Length > 10) continue;
            sw.WriteLine(line);
            words.Add(ws);

            d.Insert(ws);
        }

        sw.Close();

        Save("Assets/Resources/" + name + ".bytes", d);

        return words.ToArray();
    }

    public class Level {
        string[] word;
        string[] letters;
    }

    static int index_latest_words = 0;
    static string[][] latest_words = new string[100][];

    static bool CanUse(string[] w)
    {
        if (w == null) return false;
        // latest_words is a ring buffer of 100 slots compared by content. A word equal to any
        // stored one is refused; otherwise it overwrites the oldest slot.
        if (latest_words.Any(x => x != null && x.SequenceEqual(w))) return false;
        latest_words[index_latest_words] = w;
        index_latest_words = (index_latest_words + 1) % latest_words.Length;
        return true;
    }

    public static string[] RandomWord()
    {
        Init();

        List<string> w_ = null;
        string[] w = null;
        var count = 0;
        do {
            // count grows only for draws that pass the length check. After more than 20 of them,
            // the loop returns the last one even though it was refused as recent.
            if (w != null && count > 20) break;
            if (difficulty == EASY) {
                w_ = words.RandomSmallWord();
                // continue jumps to the while test, which re-checks the previous w. That word was
                // already refused, so it is refused again and a rejected draw never ends the loop.
                if (w_.Count < 4 || w_.Count > Dict.small) continue;
            } else if (difficulty == HARD) {
                w_ = words.RandomBigWord();
                if (w_.Count <= Dict.small) continue;
            } else {
                throw new SystemException("unknown difficulty = " + difficulty);
            }
            w_.Reverse();
            w = w_.ToArray();
            count++;
        } while (!CanUse(w));

        return w;
    }

    public static void Save(string filename, Dict obj)
    {
        Stream s = new FileStream(filename, FileMode.Create);
        obj.Export(s);
        s.Close();
    }

    public static int EASY = 0;
    public static int HARD = 1;
}
