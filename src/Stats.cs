using System;
using System.IO;
using UnityEngine;

public class Stats
{
    public string name;

    public Persistant<int> wins;
    public Persistant<int> number_of_games;

    public Persistant<int> accumulated_stars;
    public Persistant<int> accumulated_words;
    public Persistant<float> accumulated_time;

    public Persistant<int> all_stars;
    public Persistant<int> all_moved_letters;
    public Persistant<int> all_no_shuffle;
    public Persistant<int> all_loose;

    public int current_completed_words;
    public int current_completed_stars;
    public int current_letters_moved;
    public float current_completed_time;
    public int current_completed_words_no_bonus;

    /// <summary>
    /// instance is the mode in play, and the other two fields cache one object per mode, so
    /// switching modes keeps each mode's counters.
    /// </summary>
    static Stats instance;
    static Stats instance_normal;
    static Stats instance_hard;

    Stats(string name)
    {
        this.name = name;
        MakePersistant();
        Reset();
    }

    static Stats()
    {
        PlayNormal();
    }

    public float success_rate
    {
        get
        {
            // With no games played the rate is 0 instead of a division by zero. For example, 3
            // wins over 4 games gives 0.75.
            if (number_of_games.v == 0) return 0f;
            else return (float)wins.v / number_of_games.v;
        }
    }

    public void UseBonus()
    {
        // The value -1 marks the run as having used a bonus. StepTimer clamps it back to 0, and
        // CompletedWord counts upward from it.
        current_completed_words_no_bonus = -1;
    }

    public static void CloudSave(BinaryWriter s)
    {
        Normal()._CloudSave(s);
        Hard()._CloudSave(s);
    }

    public static void CloudLoad(BinaryReader s)
    {
        Normal()._CloudLoad(s);
        Hard()._CloudLoad(s);
    }

    public void _CloudSave(BinaryWriter s)
    {
        s.Write(accumulated_stars.v);
        s.Write(accumulated_words.v);
        // Time is sent as whole milliseconds and truncated, so 12.3456 seconds is written as
        // 12345.
        s.Write((int)(accumulated_time.v * 1000.0f));
    }

    public void _CloudLoad(BinaryReader s)
    {
        // The read order must match _CloudSave: stars, then words, then time in milliseconds. The
        // values go into a separate Stats object so that Merge can compare them with this one.
        Stats s2 = new Stats("fake");
        s2.accumulated_stars.v = s.ReadInt32();
        s2.accumulated_words.v = s.ReadInt32();
        s2.accumulated_time.v = s.ReadInt32() / 1000.0f;
        Merge(s2);
    }

    /// <summary>
    /// Keeps the larger of each accumulated best, so a sync never lowers a local record; all other
    /// counters are left as they are.
    /// </summary>
    public void Merge(Stats s)
    {
        accumulated_stars.v = Math.Max(accumulated_stars.v, s.accumulated_stars.v);
        accumulated_words.v = Math.Max(accumulated_words.v, s.accumulated_words.v);
        accumulated_time.v = Math.Max(accumulated_time.v, s.accumulated_time.v);
    }

    /// <summary>
    /// Each key is the mode name plus a suffix, e.g. normal_wins or hard_all_loose. The accumulated
    /// bests use the shorter suffixes _stars, _words and _time.
    /// </summary>
    void MakePersistant()
    {
        wins = new Persistant_int(name + "_wins", 0);
        number_of_games = new Persistant_int(name + "_number_of_games", 0);

        accumulated_stars = new Persistant_int(name + "_stars", 0);
        accumulated_words = new Persistant_int(name + "_words", 0);
        accumulated_time = new Persistant_float(name + "_time", 0);

        all_stars = new Persistant_int(name + "_all_stars", 0);
        all_loose = new Persistant_int(name + "_all_loose", 0);
        all_no_shuffle = new Persistant_int(name + "_all_no_shuffle", 0);
        all_moved_letters = new Persistant_int(name + "_all_moved_letters", 0);
    }

    void Reset()
    {
        current_completed_words = 0;
        current_completed_stars = 0;
        current_letters_moved = 0;
        current_completed_time = 0.0f;
        current_completed_words_no_bonus = 0;
    }

    /// <summary>
    /// Returns the finished run time plus the running clock. It returns 0 when the HUD, its HUD
    /// component, the clock or the timer is missing.
    /// </summary>
    public float Elapsed()
    {
        if (Automata.I.hud == null) return 0f;
        HUD h = Automata.I.hud.GetComponent<HUD>();
        if (h == null) return 0f;
        if (h.clock == null) return 0f;
        if (h.clock.timer == null) return 0f;
        return current_completed_time + h.clock.timer.Elapsed();
    }

    public void StepTimer()
    {
        Debug.Log("stepTimer");
        // Unlike Elapsed, this line has no null checks, so the HUD clock and its timer must exist
        // before it is called.
        current_completed_time += Automata.I.hud.Get<HUD>().clock.timer.Elapsed();
        // The time record rises as soon as the run total passes it, not only when the game ends.
        if (current_completed_time > accumulated_time.v) accumulated_time.v = current_completed_time;
        if (current_completed_words_no_bonus < 0) current_completed_words_no_bonus = 0;
    }

    void Step()
    {
        Debug.Log("step");
        if (current_completed_words > accumulated_words.v)
            accumulated_words.v = current_completed_words;
        if (current_completed_stars > accumulated_stars.v)
            accumulated_stars.v = current_completed_stars;
        // Every CompletedWord and every Fail counts as one game, so success_rate is wins divided
        // by words plus failures.
        number_of_games.v++;
    }

    public void CompletedWord(int stars)
    {
        Debug.Log("completedWord");
        current_completed_words++;
        current_completed_words_no_bonus++;
        current_completed_stars += stars;
        all_stars.v += stars;
        wins.v++;

        Step();
        D.Log("wins: "+wins.v+"num: "+number_of_games.v);
    }

    public void Fail()
    {
        Debug.Log("fail");
        // Fail resets the run before Step, so the comparisons in Step see zeros and a failed run
        // never raises the word or star bests.
        Reset();

        Step();
        all_loose.v++;
        
        D.Log("wins: "+wins.v+"num: "+number_of_games.v);
    }

    public static Stats I
    {
        get
        {
            return Get();
        }
    }

    public static Stats Get()
    {
        return instance;
    }

    public static void PlayNormal()
    {
        instance = Normal();
    }

    public static void PlayHard()
    {
        instance = Hard();
    }

    public static Stats Normal()
    {
        // The object is created on the first request and reused afterwards. Constructing it builds
        // its persistent counters and zeroes the run fields.
        if (instance_normal == null)
            instance_normal = new Stats("normal");
        return instance_normal;
    }

    public static Stats Hard()
    {
        if (instance_hard == null)
            instance_hard = new Stats("hard");
        return instance_hard;
    }
}
