using UnityEngine;

/// <summary>
/// Pins the object to the world position recorded by Init. Before Init is called it is pinned to
/// the origin.
/// </summary>
public class FixedPosition : MonoBehaviour {
	Vector3 position;
	public void Init() {
		position = gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.transform.position = position;
	}
}
