/*
 * Controls three star sprites named Star 1 to Star 3 under this object and tracks an on/off state
 * for each. SetState ignores a request for the current state unless it is forced. When star_off is
 * empty, setting a star on attaches a Blink instead of changing the sprite name.
 */
using UnityEngine;

public class Stars : MonoBehaviour {

	public UISprite[] star;
	public bool[] state;

	public string star_off = "Star_Off";
	public string star_on = "Star_On";
	
	void Start () {
		int n = 3;
		star = new UISprite[n];
		state = new bool[n];
        for (int i = 0; i < n; i++) {
            star[i] = SuckLess.Get (gameObject, "Star " + (1 + i))
                .Get<UISprite> ();
            D.Log ("star[" + i + "]: " + star[i]);
            state [i] = false;
		}
	}
	
	public void SetState(int i, bool b, bool force_update = false)
	{
		if (state[i] == b && ! force_update ) return;
		state[i] = b;
		if (b && (star_off == string.Empty) )
		{
			Blink blink = star[i].gameObject.Add<Blink>();
            blink.timer = new Timer (true);
		}
		else
		{
			star[i].alpha = 1;
			star[i].spriteName = b ? star_off : star_on;
		}
        D.Log ("star[" + i + "]: " + star[i] + " => " + state[i]);
	}
}
