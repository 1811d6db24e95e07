/*
 * A singleton built on first access that holds persisted preferences and per-difficulty
 * statistics. It creates the never_played and sound flags and the normal and hard stats. The
 * default language is the text manager's language if Language.langs contains it, else "en". Cloud
 * save writes six integers for normal and then six for hard, and cloud load reads them in that
 * order, merging each into the local value by maximum.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class Pref
{
    static Pref instance;

    public Persistant<bool> never_played;
    public Persistant<bool> sound;
    public Persistant<string> lang;
    public Difficulty normal, hard;

    private Pref()
    {
        never_played = new Persistant_bool("never_played", true);
        sound = new Persistant_bool("sound", true);
        normal = new Difficulty("normal");
        hard = new Difficulty("hard");

        string lg = "en";
        string btm_lg = BaseTextManager.GetInstance().real_lang;
        if(Language.langs.Contains(btm_lg))
            lg = btm_lg;
        // Persistant calls Load in its constructor, so a stored lang replaces this default.
        lang = new Persistant_string("lang", lg);
    }

    public void CloudSave(BinaryWriter s)
    {
        normal.CloudSave(s);
        hard.CloudSave(s);
    }

    public void CloudLoad(BinaryReader s)
    {
        normal.CloudLoad(s);
        hard.CloudLoad(s);
    }

    public static Pref I { get { return Get(); } }

    public static Pref Get()
    {
        if (instance == null)
            instance = new Pref();
        return instance;
    }

    public class Difficulty
    {
        public string name;

        public Persistant<int> total_words;
        public Persistant<int> total_win;
        public Persistant<int> total_stars;

        public Persistant<int> row_words;
        public Persistant<int> row_win;
        public Persistant<int> row_stars;

        public Difficulty(string name)
        {
            this.name = name;
            // Keys combine the difficulty name with a label, e.g. "hard total win", so normal and
            // hard are stored apart.
            total_words = new Persistant_int(name + " total words", 0);
            total_win = new Persistant_int(name + " total win", 0);
            total_stars = new Persistant_int(name + " total stars", 0);

            row_words = new Persistant_int(name + " row words", 0);
            row_win = new Persistant_int(name + " row win", 0);
            row_stars = new Persistant_int(name + " row stars", 0);
        }

        public string SuccessPercent {
            get {
                // Wins divided by words, rounded up. With no words played the division gives NaN.
                var p = 100f * total_win.v / total_words.v;
                var i = (int)Mathf.Ceil(p);
                return i + "%";
            }
        }

        public void Merge(Difficulty d)
        {
            // Merge assigns through v, so any value that rises is saved and its listeners are
            // notified.
            total_words.v = Math.Max(total_words.v, d.total_words.v);
            total_win.v = Math.Max(total_win.v, d.total_win.v);
            total_stars.v = Math.Max(total_stars.v, d.total_stars.v);

            row_words.v = Math.Max(row_words.v, d.row_words.v);
            row_win.v = Math.Max(row_win.v, d.row_win.v);
            row_stars.v = Math.Max(row_stars.v, d.row_stars.v);
        }

        public void CloudSave(BinaryWriter s)
        {
            // The order of these writes must match the reads in CloudLoad.
            s.Write(total_words.t);
            s.Write(total_win.t);
            s.Write(total_stars.t);
            s.Write(row_words.t);
            s.Write(row_win.t);
            s.Write(row_stars.t);
        }

        public void CloudLoad(BinaryReader s)
        {
            // Cloud values go into a temporary Difficulty with "tmp " keys and are set through t,
            // so nothing is saved for it. Merge then keeps the larger value of each pair, e.g. 12
            // local wins against 9 from the cloud stay 12.
            Difficulty o = new Difficulty("tmp " + this.name);

            o.total_words.t = s.ReadInt32();
            o.total_win.t = s.ReadInt32();
            o.total_stars.t = s.ReadInt32();
            o.row_words.t = s.ReadInt32();
            o.row_win.t = s.ReadInt32();
            o.row_stars.t = s.ReadInt32();

            Merge(o);
        }
    }
}
