/*
 * Keeps the game's achievements and leaderboard score and submits them through
 * PluginScript.Instance. Start builds one array of entries and attaches to each a delegate that
 * reads the stats object Stats.I. Achiev.Update forwards each frame to every entry's Update, and
 * Achiev.Win forwards to every entry's Win. One-shot entries (A) submit once when their condition
 * is met. Counting entries (I) send the growth of a counter since the last send and unlock at
 * their goal. The last entry posts the star total as a score.
 */
using System;
using UnityEngine;

public class Achiev: MonoBehaviour {
  /// <summary>
  /// Base entry. The completion and onUpdate delegates return a percentage, and 100 means the
  /// condition is met.
  /// </summary>
  public class T {
    public string name;
    public int id_android;
    public int id_ios;

    public int status;
    public Func<int> completion;
    public Func<int> onUpdate;

    public T() {}
    /// <summary>
    /// Stores i minus one as id_ios. For new A("words_in_a_row_5", 0, 1), both id_android and
    /// id_ios end up 0.
    /// </summary>
    public T(string n, int a, int i) { name = n; id_android = a; id_ios = i-1; }

    /// <summary>
    /// Adapts a bool predicate to the percentage form. Setting it stores a completion that returns
    /// 100 or 0. The getter always builds a fresh delegate, so it is never null, and that delegate
    /// returns false while completion is null.
    /// </summary>
    public Func<bool> onWin {
      get {
        return new Func<bool>(() => completion != null && completion() == 100);
      }
      set {
        completion = () => value() ? 100 : 0;
      }
    }
    /// <summary>
    /// Same adapter as onWin, but built over onUpdate, which is checked every frame rather than
    /// only on Win.
    /// </summary>
    public Func<bool> onUpdateCond {
      get {
        return new Func<bool>(() => onUpdate != null && onUpdate() == 100);
      }
      set {
        onUpdate = () => value() ? 100 : 0;
      }
    }

    /// <summary>
    /// Empty defaults, so Achiev can call both methods on every entry whatever its kind.
    /// </summary>
    public virtual void Update() {}
    public virtual void Win() {}
  }

  public class A : T {
    /// <summary>
    /// Set on the first submit and held only in memory, so each A reaches submitAchievement at most
    /// once per instance.
    /// </summary>
    bool already;
    public A(string n, int a, int i) : base(n, a, i) {
      status = 0;
    }
    void Submit() {
      Debug.Log("---submit : "+already);
      if (already) return;
      already = true;
      Debug.LogWarning("---Achievement "+name+" is "+status+"id android"+id_android);
      PluginScript.Instance.submitAchievement(id_android);
    }
    /// <summary>
    /// Checks the onUpdate condition every frame; the survive entries use this path.
    /// </summary>
    public override void Update() {
      if (onUpdate != null && onUpdateCond())
        Submit();
    }
    /// <summary>
    /// Checks the completion condition only when Achiev.Win runs.
    /// </summary>
    public override void Win() {
      if (onWin != null && onWin())
        Submit();
    }
  }

  public class I : T {
    Persistant<int> previous_write;
    /// <summary>
    /// Target count. It is used as a divisor, so it must not be zero; every entry built in Start
    /// passes a positive value.
    /// </summary>
    int goal;

    public I(string n, int a, int i, int g) : base (n, a, i) {
      goal = g;
      // The count last sent is kept across sessions, so a new session sends only the growth.
      previous_write = new Persistant_int(n + "_prev_write", 0);
    }

    /// <summary>
    /// Sends nothing when the value equals the last one sent. Example: with goal 200, last sent 150
    /// and completion 210, it sends an increment of 60, unlocks the achievement, and stores 210.
    /// </summary>
    void Submit(int completion) {
      if (completion == previous_write.v) return;
      Debug.LogWarning("Achievement " + name + " is " + status + " at completion = " + completion + ", " + id_android + " | " + id_ios);
      // Difference from the last sent value. Only this growth goes to the increment call.
      var inc = completion - previous_write.v;
      Debug.Log("///go submit incremental : ["+id_android+"] completion : "+completion+"/"+goal);
      // A completion of zero or below sends no increment, but it is still stored below as the last
      // sent value.
      if (completion > 0)
        PluginScript.Instance.submitAchievementIncrement (id_android, inc);
      // Integer division: 150/200 is 0, so the result stays 0 until completion reaches the goal.
      // Then 200/200 is 1, which gives 100.
      if ((completion)/goal*100 >= 100)
        PluginScript.Instance.submitAchievement (id_android);
      previous_write.v = completion;
    }

    /// <summary>
    /// Uses onUpdate, so counters wired there (moved letters) are checked every frame.
    /// </summary>
    public override void Update() {
      if (onUpdate == null) return;
      Submit(onUpdate());
    }

    /// <summary>
    /// Uses completion, so counters wired there (stars, lost games) are checked only on Win.
    /// </summary>
    public override void Win() {
      if (completion == null) return;
      Submit(completion());
    }
  }

  /// <summary>
  /// Not an achievement. On each Win it posts the star total as a score and can ask the player for
  /// a rating.
  /// </summary>
  public class Scoring : T {
    Persistant<int> prev_counter;

    public Scoring() {
      // The last bucket that triggered the rating prompt, stored in a Persistant_int under a fixed
      // key.
      prev_counter = new Persistant_int("ask4rate_prev_counter", 0);
    }

    public override void Win() {
      int completion = Stats.I.all_stars.v;
      Debug.Log("Scoring: sending " + completion);
      PluginScript.Instance.submitScore(0, completion);
      // Star total in steps of 80. Going from 159 to 160 stars moves k from 1 to 2, so the rating
      // prompt is shown once and the new k is stored.
      var k = completion/80;
      if (k != prev_counter.v) {
        prev_counter.v = k;
        PluginScript.Instance.showAsk4Rate();
      }
    }
  }

  /// <summary>
  /// Assigned in Start, so it is null before this component starts.
  /// </summary>
  public static Achiev Instance;
  Achiev.T[] achievements;

  A words_in_a_row_5, words_in_a_row_10, words_in_a_row_20,
    words_in_a_row_30, words_in_a_row_60, words_in_a_row_100;

  A survive_10min, survive_20min, survive_30min;

  A find_1w_in_less_than_10s, find_5w_in_less_than_1min, find_10w_in_less_than_2min;
  A find_5w_inrow_without_bonuses, find_10w_inrow_without_bonuses;

  I collect_200stars, collect_1000stars, collect_5000stars;
  I move_5000letters, move_10000letters;
  I fail_20games, fail_50games, fail_100games;

  void Start() {
    Instance = this;
    // Each entry is also assigned to its field inside the initializer, so the wiring below can
    // reach the same objects that the array loops over.
    achievements = new T[] {
      words_in_a_row_5 = new A("words_in_a_row_5", 0, 1),
      words_in_a_row_10 = new A("words_in_a_row_10", 1, 2),
      words_in_a_row_20 = new A("words_in_a_row_20", 2, 3),
      words_in_a_row_30 = new A("words_in_a_row_30", 3, 4),
      words_in_a_row_60 = new A("words_in_a_row_60", 4, 5),
      words_in_a_row_100 = new A("words_in_a_row_100", 5, 6),

      survive_10min = new A("survive_10min", 14, 15),
      survive_20min = new A("survive_20min", 15, 16),
      survive_30min = new A("survive_30min", 16, 17),

      find_1w_in_less_than_10s = new A ("find_1w_in_less_than_10s", 17, 18),
      find_5w_in_less_than_1min = new A ("find_5w_in_less_than_1min", 18, 19),
      find_10w_in_less_than_2min = new A ("find_10w_in_less_than_2min", 19, 20),

      find_5w_inrow_without_bonuses = new A ("find_5w_inrow_without_bonuses", 20, 21),
      find_10w_inrow_without_bonuses = new A ("find_10w_inrow_without_bonuses", 21, 22),
      collect_200stars = new I("collect_200stars", 6, 7, 200),
      collect_1000stars = new I("collect_1000stars", 7, 8, 1000),
      collect_5000stars = new I("collect_5000stars", 8, 9, 5000),
      move_5000letters = new I("move_5000letters", 9, 10, 5000),
      move_10000letters = new I("move_10000letters", 10, 11, 10000),
      fail_20games = new I("fail_20games", 22, 23, 20),
      fail_50games = new I("fail_50games", 23, 24, 50),
      fail_100games = new I("fail_100games", 24, 25, 100),
      new Scoring()
    };
    // Stats.I is read once here. The delegates keep the reference and read its current values each
    // time they run.
    var s = Stats.I;
    words_in_a_row_5.onWin = () => s.current_completed_words >= 5;
    words_in_a_row_10.onWin = () => s.current_completed_words >= 10;
    words_in_a_row_20.onWin = () => s.current_completed_words >= 20;
    words_in_a_row_30.onWin = () => s.current_completed_words >= 30;
    words_in_a_row_60.onWin = () => s.current_completed_words >= 60;
    words_in_a_row_100.onWin = () => s.current_completed_words >= 100;

    // The thresholds are 600, 1200 and 1800, and each must be strictly exceeded by Elapsed().
    survive_10min.onUpdateCond = () => s.Elapsed() > 60*10;
    survive_20min.onUpdateCond = () => s.Elapsed() > 60*20;
    survive_30min.onUpdateCond = () => s.Elapsed() > 60*30;

    find_1w_in_less_than_10s.onWin = () => s.current_completed_words >=1 && s.current_completed_time < 10;
    find_5w_in_less_than_1min.onWin = () => s.current_completed_words >=5 && s.current_completed_time < 60;
    find_10w_in_less_than_2min.onWin = () => s.current_completed_words >=10 && s.current_completed_time < 60*2;

    find_5w_inrow_without_bonuses.onWin = () => s.current_completed_words_no_bonus >=5;
    find_10w_inrow_without_bonuses.onWin = () => s.current_completed_words_no_bonus >=10;

    // The three star entries share one counter and differ only in their goal.
    collect_200stars.completion = () => s.all_stars.v;
    collect_1000stars.completion = () => s.all_stars.v;
    collect_5000stars.completion = () => s.all_stars.v;

    move_5000letters.onUpdate = () => s.all_moved_letters.v;
    move_10000letters.onUpdate = () => s.all_moved_letters.v;
    fail_20games.completion = () => s.all_loose.v;
    fail_50games.completion = () => s.all_loose.v;
    fail_100games.completion = () => s.all_loose.v;
  }

  /// <summary>
  /// Runs every frame. It needs Start to have filled the array; null slots are skipped.
  /// </summary>
  public void Update() {
    foreach (var x in achievements)
      if (x != null)
        x.Update();
  }

  /// <summary>
  /// Gives each entry, the Scoring entry included, one check of its Win condition.
  /// </summary>
  public void Win() {
    Debug.Log ("///je suis dans win !!! nombre de loose : " + Stats.I.all_loose.v + " !");
    foreach (var x in achievements)
      if (x != null)
        x.Win();
  }
}
