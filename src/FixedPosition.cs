using UnityEngine;

/// <summary>
/// Pins the object to the world position recorded by Init. Before Init is called it is pinned to
/// the origin.
/// </summary>
public class FixedPosition : MonoBehaviour {
	Vector3 me;
	public void Init() {
		me = gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.transform.position = me;
	}
}
