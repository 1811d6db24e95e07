/*
 * Keeps one lazily created instance with three bonus cooldowns. A Check can be used once more than
 * 120 seconds of Time.time have passed since its last Use. The starting value of -240 makes every
 * bonus usable right away.
 */
using UnityEngine;

public class AllBonus {
  public class Check {
    public string name;
    float time_to_wait;
    float used;

    public Check(string n) {
      name = n;
      time_to_wait = 120; //60 * 2;
      used = -2.0f * time_to_wait;
    }
    /// <summary>
    /// The comparison is strict, so a use at exactly 120 seconds after the last one is refused.
    /// </summary>
    public bool CanUse() { return Time.time - used > time_to_wait; }
    public void Use() { used = Time.time; }
  }

  public Check solve, hints, timestop;
  static AllBonus instance = null;
  private AllBonus() {
    solve = new Check("solve");
    hints = new Check("hints");
    timestop = new Check("timestop");
  }
  public static AllBonus Get() {
    if (instance == null) instance = new AllBonus();
    return instance;
  }
}
