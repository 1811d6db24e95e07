using UnityEngine;

/// <summary>
/// Tracks which letter sits in each slot; letters[i] pairs with targets[i] and with word[i], so all
/// three keep the same length.
/// </summary>
public class DropZone : MonoBehaviour {
	public GameObject[] letters;
	public GameObject[] targets;
	public GameObject prefab_target;
	public string[] word;
	bool won = false;

	void Start () {}

	/// <summary>
	/// Builds one target per character of the word and sizes the grid cells from the letter size,
	/// so cells grow with Letter.big_size.
	/// </summary>
	public void StartWith(string[] w) {
		word = w;
		int sizeOfWords = word.Length;
		letters = new GameObject[sizeOfWords];
		targets = new GameObject[sizeOfWords];
		// Targets are drawn at 64/88 of a big letter; the grid adds 10 units of spacing around
		// each cell.
		float scaleTargets = Letter.big_size * 64f/88f;
		UIGrid grid = SuckLess.Get<UIGrid>(gameObject);
		grid.cellWidth = grid.cellHeight = scaleTargets + 10;
		for(int i = 0; i < sizeOfWords; i++) {
			GameObject t = Object.Instantiate(prefab_target);
			t.WithParent(gameObject);
			t.name = "Target " + i;
			t.transform.localScale = new Vector3(scaleTargets, 128 * scaleTargets/114f, 100);
			targets[i] = t;
		}

	}
	
	// Update is called once per frame
	void Update () {
		// Once every slot holds the right letter the check stops, so the end game starts only
		// once.
		if (won) return;
		GameObject g;
		bool good = true;
		int l = LayerMask.NameToLayer("InGame");
		for(int i = 0; i < letters.Length; i++) {
			g = letters[i];
			// A slot counts as good only if its letter matches word[i] and the letter is on the
			// InGame layer.
			good &= GoodIndex(i) && g.layer == l;
			if (g != null) g.GetComponent<Rigidbody>().isKinematic = true;
		}
		if (good) {
			won = true;
			// Marks every placed letter as correct before the end-game popup is shown.
			foreach (GameObject b in letters) SuckLess.Get<Letter>(b).SetImage(Letter.sprite_ok);

			Clock c = SuckLess.FindFirst<Clock>(Automata.Get().hud);
			// If the clock already counts this word as solved, the end-game flow is not started
			// again.
			if (c.solved) return;
			c.timer.Pause();
			TweenV3 tween = SuckLess.Add<TweenV3>(gameObject);
			tween.length = 2;
			// The popup waits two seconds so the correct-letter images can be seen first.
			tween.OnFinish(() => { Automata.Get().ShowPopup("EndGame"); });

			// Init the End Game component
			EndGame e = SuckLess.Get<EndGame>(Automata.Get().endgame);
			e.Init();
		}
	}

	/// <summary>
	/// A slot is locked when it holds a letter whose Drag component is gone, and such a letter is
	/// never shifted or ejected.
	/// </summary>
	public bool Locked(int i) {
		GameObject g = letters[i];
		return g != null && g.GetComponent<Drag>() == null;
	}

	// get new (from outside) letter in the drop zone at index
	// increments old letter stored at index
	void UnsafeInsertAt(int index, GameObject g) {
		if (g == null) return;
		if (Locked(index)) return;
		letters[index] = g;
		Letter l = SuckLess.Get<Letter>(g);
		l.index = index;
	}

	// get a letter from dropZone and move it to index
	// increment old letter stored at index
	void UnsafeMoveTo(int index, GameObject g) {
		if (g == null) return;
		UnsafeInsertAt(index, g);
		g.GetComponent<Drag>().Replace();
	}

	/// <summary>
	/// Places g at index, shifting neighbours toward a free slot, or ejecting the occupant when no
	/// slot is free. Out-of-range indexes are ignored.
	/// </summary>
	public void InsertAt(int index, GameObject g) 
	{
		D.Log("InsertAt " + index);
		if (index < 0 || index >= letters.Length) return;
		// Search index of new letter ; if is in the array, erase old ref and remember old index.
		int l = letters.Length;
		int oldIndex = -1;
		for(int i = 0; i < l; i++) {
			// Clears every slot that still refers to g, so the letter is never stored twice.
			if (letters[i] != g) continue;
			oldIndex = i;
			letters[i] = null;
		}

		if (letters[index] == null) {
			UnsafeInsertAt(index, g);
			return; // Index was free ! \o/
		}

		// When the letter came from the left (or from outside, oldIndex -1), neighbours are pushed
		// right first, toward the gap it left.
		bool movedRight = oldIndex < index;
		bool success = false;
		// recule/avance indexes d'une case, puis insert la lettre a l'index
		// si pas de case libre, eject

		// Try first with the side you're less probable to take a void (or more probable to take a letter, what's the point ?)
		// If the side is free or have a free spot, let's try again with the other side this time.
		if (movedRight)
			success = DecaleRightFrom(index, g);
		else
			success = DecaleLeftFrom(index, g);
		if (!success) {
			if (!movedRight)
				success = DecaleRightFrom(index, g);
			else
				success = DecaleLeftFrom(index, g);
		}

		// if there's no space above or below, eject the letter !
		if (!success) {
			D.Log("EJECT");
			letters[index].GetComponent<Drag>().Eject();
			letters[index] = null;
			UnsafeInsertAt(index, g);
		}
	}
	
	// Letters after index and before next free space are decaled to the left
	// Stops at the begining of the array if not
	// returns value if space availiable and above
	bool DecaleLeftFrom(int index, GameObject g) {
		bool hasSpot = false;
		int next;
		for(next = index; next >= 0; next--) {
			if (letters[next] != null) continue;
			hasSpot = true;
			break;	
		}
		
		if (hasSpot) {
			int i = next+1;
			int j = next;

			while(i <= index) {
				if (Locked(i)) { i++; continue; }
				if (Locked(j)) { j++; continue; }
				UnsafeMoveTo(j, letters[i]);
				j++;
				i++;
			}
			UnsafeInsertAt(index, g);
		}
		return hasSpot;
	}

	// Letters before index and after next free space are decaled to the right
	// Stops at the end of the array if not
	// returns value if space availiable and below
	bool DecaleRightFrom(int index, GameObject g) {
		bool hasSpot = false;
		int next;
		for(next = index; next < letters.Length; next++) {
			if (letters[next] != null) continue;
			hasSpot = true;
			break;	
		}
		
		if (hasSpot) {
			int i = next-1;
			int j = next;

			while(i >= index) {
				if (Locked(i)) { i--; continue; }
				if (Locked(j)) { j--; continue; }
				UnsafeMoveTo(j, letters[i]);
				i--;
				j--;
			}
			UnsafeInsertAt(index, g);
		}
		return hasSpot;
	}

	void OnTriggerEnter(Collider c)
	{
		D.Log("trigger: " + c);
		GameObject g = c.gameObject;
		if (g == null) return;
		Drag d = g.GetComponent<Drag>();
		if (d == null) return;
		// Only a letter the player is dragging is captured. Letters moved by code do not trigger
		// an insert.
		if (!d.isDragged) return;
		g.GetComponent<Rigidbody>().isKinematic = true;
		int index = IndexOf(g);

		InsertAt(index, g);
	}

	void OnTriggerExit(Collider c)
	{
		D.Log("exit: " + c);
		GameObject g = c.gameObject;
		if (g == null) {D.Log("IS NULL"); return; }
		Letter l = SuckLess.Get<Letter>(g);
		// Just test that the object is really here
		if (l == null) {D.Log("NO LETTER");  return; }
		if (l.drag == null) {D.Log("NO DRAG"); return; } 
		if (!l.drag.isDragged) {D.Log("NOT DRAGGED"); return; } 
		if (l.index < 0) {D.Log("NO INDEX"); return; } 
		if (letters[l.index] != g) { D.Log("not the gameobjet you are looking for"); }
		// Frees the slot when it holds this letter, and clears the index so the letter falls back
		// under physics.
		else letters[l.index] = null;
		l.index = -1;
		g.GetComponent<Rigidbody>().isKinematic = false;
	}

	// Return center point of the dropZone[index]
	// relative to the local origin of the letter
	public Vector3 CenterOf(GameObject g, int index) {
		if (index < 0 || index >= targets.Length) return Vector3.zero;
		Transform t = targets[index].transform;
		// The centre is taken as local position plus half the width and minus half the height.
		Vector3 center = t.localPosition + Vector3.right * t.localScale.x / 2f + Vector3.down * t.localScale.y / 2f;
		center = t.parent.TransformPoint(center);
		Vector3 rel = g.transform.parent.InverseTransformPoint(center);
		return new Vector3(rel.x, rel.y, g.transform.localPosition.z);
	}

	// Return the index of the closest target that is not locked.
	public int IndexOf(GameObject g) {
		if (g == null) return -1;

		int res = -1;
		float minDist = -1;
		for (int i = 0; i < targets.Length; i++) {
			if (targets[i]==null) break;
			if (Locked(i)) continue;
			float d = Vector3.Distance(CenterOf(g,i), g.transform.localPosition);
			if (minDist < 0 || d < minDist) { minDist = d; res = i; }
		}

		return res;
	}

	// Return something like index * 1000 + dist ;
	public int CellOf(GameObject g) {
		if (g == null) return -1;

		int res = -1;
		float minDist = -1;
		for (int i = 0; i < targets.Length; i++) {
			if (targets[i]==null) break;
			if (Locked(i)) continue;
			float d = Vector3.Distance(CenterOf(g,i), g.transform.localPosition);
			if (minDist < 0 || d < minDist) { minDist = d; res = i; }
		}

		Drag drag = g.GetComponent<Drag>();
		if(drag.isDragged) minDist = 0;

		return res * 1000 + (int)minDist;
	}


	public bool GoodIndex(int i) {
		GameObject g = letters[i];
		if(g==null) return false;
		Letter l = g.GetComponent<Letter>();
		// A letter with no Letter component counts as correct.
		return l==null || l.letter == "" + word[i];
	}

	// Return the first index of the letter to adjust
	public int FindSolutionIndex(GameObject g) {
		Letter l = g.GetComponent<Letter>();
		if (l == null) return -1;
		for(int i = 0; i < word.Length; i++) {
			// Skips slots that already hold the right letter, so duplicate letters go to the next
			// wrong slot.
			if (l.letter == "" + word[i] && !GoodIndex(i)) return i;
		}
		return -1;
	}
}
