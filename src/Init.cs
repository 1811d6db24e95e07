using UnityEngine;

/// <summary>
/// Builds a round when its InGame copy starts: a word, one tile per part in shuffled order, the
/// drop zone's slots, then the HUD.
/// </summary>
public class Init : MonoBehaviour {
	public Letter[] gs;
	public GameObject dropZone;

	void Start () {
		dropZone = SuckLess.RecChild(gameObject, "DropZone");
		GameObject grid = SuckLess.RecChild(gameObject, "Grid");
		string[] word = Loader.RandomWord();
		dropZone.Get<DropZone>().StartWith(word);

		int[] order = new int[word.Length];
		for (int i = 0; i < order.Length; i++) order[i] = i;
		for (int i = order.Length - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			int k = order[i]; order[i] = order[j]; order[j] = k;
		}
		gs = new Letter[word.Length];
		for (int i = 0; i < gs.Length; i++)
			gs[i] = Letter.Create(grid, grid, dropZone, word[order[i]]);

		Automata.I.hud.Get<HUD>().Init(this);
	}
}
