/*
 * Drives the game from standard input with no player: it builds the scene, runs the first frames,
 * then reads one command per line, echoes it as "> command" and hands it to Execute. Each command
 * word becomes a simulated touch, an engine call or a check whose results are printed. Blank lines
 * and lines starting with # are skipped. Reading stops at the end of input, on quit, or when the
 * engine has a quit request. Find looks in the open popup before the scene roots, and Show prints
 * the visible screen as a tree of labels, sprites and textures.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs frames, and takes the player's and the device's actions as
/// commands on standard input, one a line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // Numbers print the same whatever LANG says, as in the engine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene.Build();
        // These frames let every stage run Start, and Automata's Update then shows Home because no
        // screen is current yet.
        Engine.Run(0.2f);
        string line;
        while ((line = Console.ReadLine()) != null) {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Execute returns false only for quit.
            if (!Execute(line)) break;
            // Checked after every command, since a click may be what asks the game to quit.
            if (Engine.quitRequested) {
                Console.WriteLine("the game quits");
                break;
            }
        }
        return 0;
    }

    public static bool Execute(string line)
    {
        // The line splits at its first space only, so "drop E 2" gives the command "drop" and the
        // argument "E 2".
        string[] w = line.Split(new[] { ' ' }, 2);
        string arg = w.Length > 1 ? w[1].Trim() : "";
        // Any exception from a command, such as a bad number after wait or no round in play, is
        // printed as "error: ..." and the next line is still read.
        try {
            switch (w[0]) {
                case "quit": return false;
                case "click": Click(arg); break;
                case "drop": Drop(arg); break;
                case "out": Out(arg); break;
                case "back": Automata.I.OnBack(); Engine.Frame(); break;
                // Takes seconds in invariant format, e.g. "wait 1.5".
                case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "pause": Engine.Broadcast("OnApplicationPause", true); Engine.Frame(); break;
                case "resume": Engine.Broadcast("OnApplicationPause", false); Engine.Frame(); break;
                case "show": Show(); break;
                case "selftest": SelfTest(); break;
                case "textcheck": TextCheck(); break;
                case "makedict": MakeDict(arg); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        } catch (Exception e) {
            Console.WriteLine("error: " + e.Message);
        }
        return true;
    }

    /// <summary>
    /// An active object by name, or by a path "Parent/Child"; the open popup is searched first.
    /// </summary>
    static GameObject Find(string path)
    {
        // The first part is found anywhere below the popup or a root by depth-first search; each
        // later part must be a direct child of the one before.
        string[] parts = path.Split('/');
        GameObject g = Search(Automata.I.current, parts[0]);
        // The ?? keeps the first match, so later roots never replace it.
        foreach (var r in Engine.Roots()) g = g ?? Search(r, parts[0]);
        for (int i = 1; g != null && i < parts.Length; i++) {
            Transform t = g.transform.Find(parts[i]);
            g = t == null ? null : t.gameObject;
        }
        // An inactive match counts as unknown, so callers only need to check for null.
        if (g == null || !g.activeInHierarchy) {
            Console.WriteLine("unknown object: " + path);
            return null;
        }
        return g;
    }

    static GameObject Search(GameObject g, string name)
    {
        // Inactive subtrees are pruned, so a hidden object with the same name is never found
        // first.
        if (g == null || !g.activeInHierarchy) return null;
        if (g.name == name) return g;
        foreach (Transform t in g.transform) {
            GameObject found = Search(t.gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    static void Click(string name)
    {
        GameObject g = Find(name);
        if (g == null) return;
        // Press, release, then click, the order a real tap sends.
        g.SendMessage("OnPress", true);
        g.SendMessage("OnPress", false);
        g.SendMessage("OnClick");
        // Buttons that the click made start in the frame after the next one.
        Engine.Run(2 * Engine.step);
    }

    static Init Round()
    {
        Init init = Automata.I.ingame.GetComponent<Init>();
        // Throws when InGame is inactive, or when its Init has not yet built the tiles (gs still
        // null).
        if (!Automata.I.ingame.activeInHierarchy || init.gs == null) throw new Exception("no round is being played");
        return init;
    }

    /// <summary>
    /// A tile that can still move, by its letter: a loose one first when placed is false.
    /// </summary>
    static Letter Tile(Init init, string letter, bool placed)
    {
        // Only tiles that still have a Drag count, and the letter is uppercased, so "drop e 1"
        // finds E.
        var tiles = init.gs.Where(l => l.drag != null && l.letter == letter.ToUpperInvariant()).ToList();
        // With placed true, only a tile holding a slot will do. With placed false, a loose tile
        // comes first, else any movable one, so a placed tile can move to another slot.
        Letter tile = tiles.FirstOrDefault(l => (l.index >= 0) == placed) ?? (placed ? null : tiles.FirstOrDefault());
        if (tile == null) throw new Exception("no " + (placed ? "placed" : "movable") + " tile " + letter);
        return tile;
    }

    /// <summary>
    /// Drags a tile into a slot (1 is the first): press, move onto the slot, the zone's trigger,
    /// release.
    /// </summary>
    static void Drop(string arg)
    {
        string[] a = arg.Split(' ');
        Init init = Round();
        DropZone zone = init.dropZone.GetComponent<DropZone>();
        // Slots are 1-based: "drop E 2" gives index 1, checked against the zone's targets.
        int slot = int.Parse(a[1]) - 1;
        if (slot < 0 || slot >= zone.targets.Length) throw new Exception("no slot " + a[1]);
        GameObject g = Tile(init, a[0], false).gameObject;
        Move(g, zone.CenterOf(g, slot), zone.gameObject, "OnTriggerEnter");
    }

    /// <summary>
    /// Drags a placed tile out of the zone and drops it in the tiles' area.
    /// </summary>
    static void Out(string letter)
    {
        Init init = Round();
        // The point (300, -200, 0) in the tile's parent space lies in the tiles' area, and the
        // zone's trigger exit lets it drop the tile.
        Move(Tile(init, letter, true).gameObject, new Vector3(300, -200, 0), init.dropZone, "OnTriggerExit");
    }

    /// <summary>
    /// Press, move the tile to a point of its parent, the zone's trigger, release.
    /// </summary>
    static void Move(GameObject g, Vector3 to, GameObject zone, string trigger)
    {
        g.SendMessage("OnPress", true);
        // The delta is the target minus the current local position, so a single OnDrag lands the
        // tile exactly on it. Drag moves only while pressed, which is why the press comes first.
        g.SendMessage("OnDrag", (Vector2)(to - g.transform.localPosition));
        // The zone learns of the tile before the release, whose handler snaps a tile that holds a
        // slot onto that slot's centre.
        zone.SendMessage(trigger, g.GetComponent<BoxCollider>());
        g.SendMessage("OnPress", false);
        Engine.Frame();
    }

    static void Show()
    {
        Automata a = Automata.I;
        // The stage is InGame while a round is active, otherwise the Home stage.
        GameObject stage = a.ingame.activeInHierarchy ? a.ingame : a.scenes.First(s => s.name == "Home");
        // A popup prints as e.g. "screen: EndGame (over InGame)".
        Console.WriteLine("screen: " + a.current.name + (a.current != stage ? " (over " + stage.name + ")" : ""));
        if (a.current != stage) List(a.current, "");
        List(stage, "");
        if (stage == a.ingame) List(a.hud, "");
        if (stage != a.ingame) return;
        Init init = Round();
        DropZone zone = init.dropZone.GetComponent<DropZone>();
        // Each slot prints as [n] followed by letter:sprite, or _ when empty.
        var slots = zone.letters.Select((g, i) => "[" + (i + 1) + "]" + (g == null ? "_" : g.GetComponent<Letter>().letter + ":" + g.GetComponent<Letter>().spriteName));
        Console.WriteLine("slots: " + string.Join(" ", slots));
        // Loose tiles shrunk to a scale of 0.1 or less are left out.
        var loose = init.gs.Where(l => l.index < 0 && l.transform.localScale.x > 0.1f);
        Console.WriteLine("tiles: " + string.Join(" ", loose.Select(l => l.letter + (l.gameObject.Get("Halo").activeSelf ? "(halo)" : ""))));
    }

    static readonly string[] Hidden = { "Label Shadow", "BG Popup", "Popup Background", "BG Label", "Slot" };

    /// <summary>
    /// Each active label (name: text) and sprite (name [sprite]) under g, tiles left out.
    /// </summary>
    static void List(GameObject g, string path)
    {
        // Tiles are printed by Show, so an object with a Letter is skipped together with its
        // subtree.
        if (!g.activeInHierarchy || g.GetComponent<Letter>() != null || Hidden.Contains(g.name)) return;
        UILabel label = g.GetComponent<UILabel>();
        // The colour is printed only when red or blue is below 1; a colour with only green below 1
        // prints none.
        if (label != null) Console.WriteLine("  " + path + ": " + label.text + (label.color.r < 1 || label.color.b < 1 ? " " + Hex(label.color) : "") + Alpha(label));
        UISprite sprite = g.GetComponent<UISprite>();
        if (sprite != null) Console.WriteLine("  " + path + " [" + sprite.spriteName + "]" + Alpha(sprite));
        UITexture texture = g.GetComponent<UITexture>();
        if (texture != null && texture.mainTexture != null) Console.WriteLine("  " + path + " <" + texture.mainTexture.width + "x" + texture.mainTexture.height + ">");
        // Each child's path adds its name, and children of the top object start a new path.
        foreach (Transform t in g.transform) List(t.gameObject, path.Length == 0 ? t.name : path + "/" + t.name);
    }

    static string Alpha(UIWidget w)
    {
        // Any alpha but 1 prints with two decimals: 0.5 gives " alpha 0.50".
        return w.alpha != 1 ? " alpha " + w.alpha.ToString("0.00", CultureInfo.InvariantCulture) : "";
    }

    static string Hex(Color c)
    {
        // Channels are truncated, not rounded: 0.5 × 255 = 127.5 gives 127, so 7F.
        return "#" + ((int)(c.r * 255)).ToString("X2") + ((int)(c.g * 255)).ToString("X2") + ((int)(c.b * 255)).ToString("X2");
    }

    static bool Done(TestStatus t)
    {
        // A node is done when it has no method or has run, and every child is done too,
        // recursively.
        return (t.method == null || t.run) && t.children.All(Done);
    }

    static void Print(TestStatus t, string indent)
    {
        foreach (var c in t.children) {
            Console.WriteLine(indent + c.Name + ": " + c.Status + (c.ErrorMessage != null ? " (" + c.ErrorMessage + ")" : ""));
            Print(c, indent + "  ");
        }
    }

    static void SelfTest()
    {
        Testing testing = (Testing)UnityEngine.Object.FindObjectOfType(typeof(Testing));
        testing.RunAllTests();
        testing.Actualize();
        // Runs frames until every test is done, at most 1000 frames.
        for (int i = 0; i < 1000 && !Done(testing.all); i++) Engine.Frame();
        Print(testing.all, "");
    }

    static void TextCheck()
    {
        var check = (Test_TextContents)UnityEngine.Object.FindObjectOfType(typeof(Test_TextContents));
        check.RunTest();
        // Runs one frame per language plus one more before reading the results.
        for (int i = 0; i <= check.langs.Length; i++) Engine.Frame();
        for (int i = 0; i < check.langs.Length; i++) {
            string lg = check.langs[i];
            string file = BaseTextManager.Instance.SupportedLanguage(lg) ? "" : " (no file: the table loaded before it stays)";
            // Results print with up to two decimals, e.g. "fr: 97.5%".
            Console.WriteLine(lg + ": " + check.tests[i].ToString("0.##", CultureInfo.InvariantCulture) + "%" + file);
        }
        // The check leaves the last language tested in force; the game's own is put back.
        BaseTextManager.Instance.SetLanguage(Pref.I.lang.v);
        Engine.Frame();
    }

    static void MakeDict(string lang)
    {
        // Returns the words it wrote, so the printed count comes from this result.
        string[][] words = Loader.CreateBinary(lang);
        // The next round reads the rebuilt dictionary.
        Loader.words = null;
        Console.WriteLine("dictionary " + lang + ": " + words.Length + " words written to Assets/Resources/" + lang + ".bytes");
    }
}
