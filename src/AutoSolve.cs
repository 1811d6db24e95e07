/*
 * Lets the player tap a letter to place it automatically. Init stores the drop zone and the full
 * set of letters, and turns on the Halo child. A click places the letter, then removes AutoSolve
 * from every letter. Each removal turns its halo off and clears Bonus.active_bonus.
 */
using UnityEngine;
using System;

public class AutoSolve : MonoBehaviour {
  public Letter[] all;
  public DropZone dropzone;
  public Letter letter;
  public int index;
	// Use this for initialization
	public void Start () {
    D.Log("Start AutoSolve");
	}

  public void Init(DropZone d, Letter[] gs) {
    all = gs;
    dropzone = d;
    letter = SuckLess.Get<Letter>(gameObject);
    index = dropzone.FindSolutionIndex(gameObject);
    SuckLess.Child(gameObject, "Halo").active = true;
  }

  public void OnClick() {
    PerformAutoSolve(gameObject, dropzone);
    Desactivate();
  }

  public void OnDestroy() {
    SuckLess.Child(gameObject, "Halo").active = false;
    Bonus.active_bonus = false;
  }

  /// <summary>
  /// Also destroys this component, because this letter is part of all.
  /// </summary>
  public void Desactivate() {
    foreach (var x in all) {
      var q = x.GetComponent<AutoSolve>();
      if (q != null)
        Destroy(q);
    }
  }

  /// <summary>
  /// Returns at once when the object has no Drag. If neither the solution index nor the letter's
  /// own index is a good slot, the letter shrinks toward scale 0.01 through a SimpleTween.
  /// Otherwise it is inserted at the solution index and dropped. In either case any drag left on
  /// the letter is destroyed and the letter is made immutable.
  /// </summary>
  public static void PerformAutoSolve(GameObject gameObject, DropZone dropzone) {
    if (SuckLess.Get<Drag>(gameObject) == null) return;
    var letter = SuckLess.Get<Letter>(gameObject);
    var index = dropzone.FindSolutionIndex(gameObject);
    var ll = letter.index;
    if (index < 0 && !(ll >= 0 && dropzone.GoodIndex(ll))) {
      var k = 0.01f;
      Vector3 scale = new Vector3(k,k,k);
      GameObject g = gameObject;
      SimpleTween ts = SuckLess.Add<SimpleTween>(g);
      Vector3 from = g.transform.localScale;
      Vector3 to = scale;
      ts.run = new Action<float>(dt => g.transform.localScale = Vector3.Lerp(from, to, dt));
      ts.Init();
    } else {
      dropzone.InsertAt(index, gameObject);
      letter.drag.OnDrop();
    }
    if (letter.drag != null) {
      Destroy(letter.drag);
      letter.drag = null;
      SuckLess.Get<Letter>(gameObject).MakeImmutable();
    }
  }
}
