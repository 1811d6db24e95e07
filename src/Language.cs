using UnityEngine;

/// <summary>
/// The Language popup: one button per language shipped, named by its code.
/// </summary>
public class Language : MonoBehaviour {
	public static string[] langs = { "en", "fr" };

	void Awake() {
		// A language picked at an earlier start is put back in force.
		if (BaseTextManager.GetLang() != Pref.I.lang.v)
			BaseTextManager.Instance.SetLanguage(Pref.I.lang.v);
	}

	void Start() {
		foreach (string lg in langs) {
			string code = lg;
			SuckLess.Get(gameObject, code).OnClick().run = () => {
				D.track("Language/" + code);
				Pref.I.lang.v = code;
				BaseTextManager.Instance.SetLanguage(code);
				Automata.SetStage("Home");
			};
		}
		StdAnim.On(gameObject);
	}

	public void OnBack() {
		D.track("Language/Back");
		Automata.SetStage("Home");
	}
}
