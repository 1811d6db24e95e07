/*
 * Shows one end-of-round star: hidden at Start, and on MakeAppear faded in after a delay with its
 * matching sound.
 */
using UnityEngine;

public class EndGameStar : MonoBehaviour {
	public UISprite star;
	public UISprite bg;

	// Use this for initialization
	void Start () {
		star = SuckLess.Get<UISprite>(gameObject, "Star");
		bg = SuckLess.Get<UISprite>(gameObject, "BG");
		star.alpha = 0;

	}

	public void Invisible() { 
		star.alpha = 0; 
	}
	
	public void MakeAppear(int index) {
		star.alpha = 0;
		// Staggers the stars: index 0 waits 2.5 s and index 2 about 3.83 s.
		float delay = 2.5f + index * 2f / 3f;
		this.DoAfter(delay, () => {
			Sounds.I.Stars[index].P();
			SuckLess.Add<AlphaAppear>(star.gameObject);
		});
	}
	

}
