/*
 * Works out the virtual UI size from the camera's pixel size and the UIRoot's active height, and
 * stores the values in static fields. The constructor registers the instance as I. Each static
 * getter calls Init first, and Update calls it every frame, in edit mode as well. Width keeps the
 * screen's aspect ratio. For example, a 1920x1080 camera with active height 720 gives coef 1.5,
 * width 1280, height 720 and ratio 720/1080.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UI_OLD : MonoBehaviour {
  public UI_OLD() { I = this; }

  static float r = 0f;
  static int sw = 0, sh = 0;
  static int w = 0, h = 0;
  static UIRoot uiroot = null;
  public static Vector2 size;
  public static Vector2 screen_size;
  public static UI_OLD I = null;
  public static UIRoot UIRoot { get { I.Init(); return uiroot; } }
  public static float ratio { get { I.Init(); return r; } }
  public static int width { get { I.Init(); return w; } }
  public static int height { get { I.Init(); return h; } }

  void Update() {
    Init();
  }

  public void Init () {
    var cam = NGUITools.FindCameraForLayer(gameObject.layer);
    // With no camera, it returns early and keeps the values from the last run.
    if (cam == null) return;
    uiroot = NGUITools.FindInParents<UIRoot>(gameObject);
    var z = cam.pixelRect;
    var x = (int)z.width;
    var y = (int)z.height;
    // Recomputes only when the camera pixel size or the UIRoot's active height changes.
    if (sw == x && sh == y && h == uiroot.activeHeight) return;
    sw = x; sh = y;
    float h0 = uiroot.activeHeight;
    var coef = sh / h0;
    w = (int)Mathf.Ceil(sw / coef); h = (int)h0;
    r = (float) h / sh;
    size = new Vector2(w, h);
    screen_size = new Vector2(sw, sh);
  }
}
