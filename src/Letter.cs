/*
 * Creates and animates a draggable letter tile. Create instantiates a prefab that is loaded from
 * Resources once and shared, places the tile at a random point and scales it. It then attaches a
 * Letter component and links the Drag component to the grid and drop zone. SetImage cross-fades
 * the background through a second "BackgroundChange" sprite, and MakeImmutable fades the tile to a
 * dark label and then blocks later sprite changes. Update keeps the shadow offset steady whatever
 * the tile's rotation and scale, and setting index notifies the object's other components with a
 * "ChangeIndex" message.
 */
using System;
using UnityEngine;

public class Letter : MonoBehaviour
{
    public static float size = 80;
    public static float big_size = 80;
    public static string sprite_normal = "Char_Default";
    public static string sprite_ok = "Char_Good";
    public static string sprite_error = "Char_Bad";
    private static GameObject prefab;
    public string letter;
    public bool immutable;
    public Drag drag;
    public string spriteName = sprite_normal;
    int id = -1;
    public int index {
        get { return id; }
        set {
            // An equal value returns early, so "ChangeIndex" is sent only on a real change. Init's
            // assignment of -1 sends nothing, because id already starts at -1.
            if (id == value) return;
            id = value;
            SendMessage("ChangeIndex");
        }
    }

    void Start () {
    }

    Letter Init(string letter)
    {
        this.letter = letter;

        index = -1;
        drag = SuckLess.Get<Drag>(this.gameObject);
        return this;
    }

    public static Letter Create(GameObject container, GameObject grid, GameObject dropzone, string c)
    {
        // prefab is static, so Resources.Load runs on the first call only and later tiles reuse
        // the result.
        if (prefab == null)
            prefab = (GameObject)Resources.Load("Letter", typeof(GameObject));

        var letter = GameObject.Instantiate(prefab);
        letter.WithParent(container);
        letter.transform.parent = container.transform;
        letter.transform.localPosition = shuffledPoint();
        letter.transform.WithScale(big_size * letter.Size().Inv());

        letter.name = "Letter " + c;

        var lc = letter.Add<Letter>().Init(c);

        var lbl = letter.GetComponentInChildren<UILabel>();
        lbl.text = c;

        var drag = letter.GetComponent<Drag>();
        drag.letter = lc;
        drag.grid = grid;
        drag.dropzone = dropzone;

        letter.Child("Halo").active = false;
        letter.Get<UISprite>("BackgroundChange").gameObject.active = false;

        return lc;
    }

    private static Vector3 shuffledPoint()
    {
        // x falls in 100..500 and y in 150..250. y is negated, so the tile appears below its
        // container's origin.
        var x = 100 + UnityEngine.Random.value * 400;
        var y = 150 + UnityEngine.Random.value * 100;
        return new Vector3(x, -y, 0);
    }

    public void MakeImmutable()
    {
        // The guard makes the fade run once, and setting immutable also makes SetImage ignore
        // every later call.
        if (immutable) return;
        immutable = true;

        var o = gameObject;

        var bg = o.Get<UISprite>("Background");
        var bg2 = o.Get<UISprite>("BackgroundChange");
        var sha = o.Get<UISprite>("Shadow");
        var lbl = o.Get<UILabel>("Label");

        o.Add<TweenV3>().WithLength(0.3f).OnFinish(() => {
            bg.alpha = 0f;
            bg2.alpha = 0f;
            sha.alpha = 0f;
            lbl.color = new Color(0f, 0f, 0f);
        }).run = (dt) => {
            var a = 1f - dt;
            bg.alpha = a;
            sha.alpha = a;
            lbl.color = new Color(a, a, a);
        };
    }

    public void SetImage(string name)
    {
        if (immutable) return;
        // spriteName changes before the tween ends, so a repeat call with the same name during the
        // fade is ignored as well.
        if (name == spriteName) return;

        var o = gameObject;

        var bg = o.Get<UISprite>("Background");
        var bg2 = o.Get<UISprite>("BackgroundChange");

        spriteName = name;

        // The new sprite goes on the overlay, which fades in from alpha 0 over the old background.
        // The base background takes the new name only in onFinnish, and the overlay is hidden
        // again at that point.
        bg2.spriteName = name;
        bg2.alpha = 0;
        bg2.gameObject.active = true;

        var tw = o.Add<SimpleTween>();
        tw.length = 0.2f;
        tw.onFinnish = () => {
            bg.spriteName = bg2.spriteName = name;
            bg2.gameObject.active = false;
        };

        tw.run = (dt) => {
            bg2.alpha = dt;
        };

        tw.Init();
    }

    void Update()
    {
        var shadow = this.gameObject.Get("Shadow");
        var background = this.gameObject.Get("Background");

        // The (-5,-5) offset is rotated by the inverse of the tile's rotation and scaled by the
        // Inv of its scale. After the tile's own transform applies, the shadow keeps the same
        // visual offset.
        var p = Quaternion.Inverse(gameObject.transform.localRotation) * new Vector3(-5, -5, 0);

        p.Scale(gameObject.transform.localScale.Inv());
        shadow.transform.localPosition = background.transform.localPosition + p;
    }
}
