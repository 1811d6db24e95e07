using UnityEngine;

public class CameraRatio : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The aspect is forced to 5:3 whatever the screen shape.
		GetComponent<Camera>().aspect = 5f/3f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
