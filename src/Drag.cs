using UnityEngine;

/// <summary>
/// Lets the player move a tile: a press starts the drag, drags move it, the release drops it.
/// </summary>
public class Drag : MonoBehaviour {
	public Letter letter;
	public GameObject grid;
	public GameObject dropzone;
	public bool isDragged;

	void OnPress(bool pressed) {
		isDragged = pressed;
		if (!pressed) OnDrop();
	}

	void OnDrag(Vector2 delta) {
		if (!isDragged) return;
		transform.localPosition += (Vector3)delta;
	}

	/// <summary>
	/// A tile that holds a slot goes onto it; one outside the zone stays where it was dropped.
	/// </summary>
	public void OnDrop() {
		Stats.I.current_letters_moved++;
		if (letter.index >= 0) Replace();
	}

	public void Replace() {
		transform.localPosition = dropzone.Get<DropZone>().CenterOf(gameObject, letter.index);
	}

	/// <summary>
	/// Sends the tile out of the zone, back into the grid's area.
	/// </summary>
	public void Eject() {
		letter.index = -1;
		Vector3 p = grid.transform.TransformPoint(new Vector3(100 + Random.value * 400, -150 - Random.value * 100, 0));
		transform.position = p;
	}
}
