/*
 * Init sets each object's local position to zero, and Center sets each object's x to half the
 * screen width. Both return this, so calls can be chained.
 */
using UnityEngine;

public class Align : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

  public Align Init(params GameObject[] gs) {
    foreach (var x in gs) x.transform.localPosition =Vector3.zero;
    return this;
  }

  public Align Center(params GameObject[] gs) {
    var p = Screen.width/2f;
    foreach (var x in gs)
      x.transform.AtX(p);
    return this;
  }
}
