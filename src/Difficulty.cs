using UnityEngine;

/// <summary>
/// The Difficulty popup: Normal plays easy words and Hard long ones, each with its own stats.
/// </summary>
public class Difficulty : MonoBehaviour {
	void Start() {
		SuckLess.Get(gameObject, "Normal").OnClick().run = () => {
			D.track("Difficulty/Normal");
			Loader.difficulty = Loader.EASY;
			Stats.PlayNormal();
			Automata.Get().ResetStage("InGame");
		};
		SuckLess.Get(gameObject, "Hard").OnClick().run = () => {
			D.track("Difficulty/Hard");
			Loader.difficulty = Loader.HARD;
			Stats.PlayHard();
			Automata.Get().ResetStage("InGame");
		};
		StdAnim.On(gameObject);
	}

	public void OnBack() {
		D.track("Difficulty/Back");
		Automata.SetStage("Home");
	}
}
