using UnityEngine;
public class AlphaAppear : MonoBehaviour {
  Timer timer;
  UISprite s;
  /// <summary>
  /// Starts fully transparent, then fades in over one second.
  /// </summary>
  void Start() {
    timer = new Timer(true);
    s = SuckLess.Get<UISprite>(gameObject);
    s.alpha = 0;
  }
  void Update() {
    var k = timer.Elapsed();
    // Past one second the alpha is pinned to 1 and the component removed.
    if (k > 1) {
      s.alpha = 1;
      Destroy(this);
      return;
    }
    s.alpha = k;
  }
}
