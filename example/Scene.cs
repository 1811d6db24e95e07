/*
 * Builds the whole game scene in code before anything wakes. Each root object is made inactive,
 * filled with children, components and inspector values, and switched on only at the end of Build,
 * so every Awake sees a finished hierarchy. Node is the factory every other helper goes through.
 * Because children take their parent's layer when they are made, a layer is always set on a node
 * before its children. Build sets up the service roots, builds the Letter and Target prefabs and
 * the stages and popups under Automata, then activates the roots in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene as Unity would load it (objects, names, layers, components and
/// the inspector values the scripts read), with the Letter and Target prefabs, then wakes it.
/// </summary>
public static class Scene
{
    /// <summary>
    /// A null parent makes a root and leaves it inactive, so the components added here do not wake
    /// until Build switches it on. A child copies its parent's layer only at this moment, so a
    /// later change to the parent's layer does not reach it.
    /// </summary>
    static GameObject Node(GameObject parent, string name, params Type[] types)
    {
        var g = new GameObject(name);
        if (parent == null) g.SetActive(false);
        else {
            g.transform.parent = parent.transform;
            g.layer = parent.layer;
        }
        foreach (var t in types) g.AddComponent(t);
        return g;
    }

    static T Comp<T>(GameObject parent, string name) where T : Component
    {
        return Node(parent, name, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Label size comes from localScale, so the label is 24 units high. A key adds a Translate
    /// whose id is that key; with a null key, text is kept as given, as for App Name.
    /// </summary>
    static UILabel Text(GameObject parent, string name, string key, string text = "")
    {
        var lbl = Comp<UILabel>(parent, name);
        lbl.text = text;
        lbl.transform.localScale = new Vector3(24, 24, 1);
        if (key != null) lbl.gameObject.AddComponent<Translate>().id = key;
        return lbl;
    }

    static UISprite Sprite(GameObject parent, string name, string sprite, float w = 80, float h = 80)
    {
        var s = Comp<UISprite>(parent, name);
        s.spriteName = sprite;
        s.transform.localScale = new Vector3(w, h, 1);
        return s;
    }

    /// <summary>
    /// Each button gets a 200 by 60 collider box at (x, y). It gets a Label child only when a key
    /// is given, so finding Label on a keyless button returns null.
    /// </summary>
    static GameObject Button(GameObject parent, string name, string key, float x = 0, float y = 0)
    {
        var b = Node(parent, name, typeof(BoxCollider));
        b.GetComponent<BoxCollider>().size = new Vector3(200, 60, 1);
        b.transform.localPosition = new Vector3(x, y, 0);
        if (key != null) Text(b, "Label", key);
        return b;
    }

    /// <summary>
    /// Unlike Button, an OldButton always has a Label child. A null key gets an untranslated one,
    /// and a caller can still add a translation to the button itself, as Google Sign does.
    /// </summary>
    static GameObject OldButton(GameObject parent, string name, string key, float y)
    {
        var b = Button(parent, name, key, 0, y);
        if (key == null) Text(b, "Label", null);
        b.AddComponent<OldButton>();
        return b;
    }

    static UIFont Font(GameObject parent, string name)
    {
        return Comp<UIFont>(parent, name);
    }

    /// <summary>
    /// A popup: its backdrop (Opaque, PlzClick), its sliding panel and a title.
    /// </summary>
    static GameObject Popup(GameObject automata, string name, Type type, string title)
    {
        // The layer is set before any child is made, so panel, title and backdrop all land on the
        // Popup layer. The title sits beside the panel, not inside it, and a null title adds none.
        var p = Node(automata, name, type);
        p.layer = LayerMask.NameToLayer("Popup");
        var panel = Node(p, "Panel", typeof(UIPanel));
        Sprite(panel, "Popup Background", "Popup_BG", 600, 500);
        if (title != null) Text(p, "Title", title);
        var backdrop = Node(p, "Backdrop", typeof(UIPanel), typeof(Opaque), typeof(PlzClick));
        Sprite(backdrop, "BG Popup", "Black", 2, 2);
        return p;
    }

    public static void Build()
    {
        var plugin = Node(null, "Plugin", typeof(PluginScript)).GetComponent<PluginScript>();
        plugin.pub = plugin.inApp = plugin.mmusiaEnabled = plugin.tracker = plugin.cloud = true;
        plugin.googlshare = "https://play.example/wordgame";
        plugin.minipage = "https://wordgame.example/";
        plugin.idenTrackerIOS = "UA-XXXXXXXX-X";
        string[] prices = { "0,99 €", "2,99 €", "9,99 €" };
        string[] packs = { "500coins", "2000coins", "10000coins" };
        // Prices and packs are paired by index: entry i gets the identifier prefix plus packs[i]
        // and the price prices[i]. The bound of 3 must match both arrays.
        for (int i = 0; i < 3; i++)
            plugin.listInApp.Add(new PluginProps.InApp { identifier = "com.example.game.wordgame." + packs[i], price = prices[i] });
        plugin.listLeaderboards.Add(new PluginProps.Leaderboard { idAndroid = "TODO", idIOS = "com.example.game.wordgame.allstars" });

        var fontsObj = Node(null, "Fonts", typeof(LoadingFontsScript));
        var fonts = fontsObj.GetComponent<LoadingFontsScript>();
        fonts.listFontRef = new List<UIFont> { Font(fontsObj, "Main") };
        fonts.listFontReplacement = new List<FontReplace> {
            new FontReplace { lng = "fr", listFont = new List<UIFont> { Font(fontsObj, "Main fr") } },
            new FontReplace { lng = "en", listFont = new List<UIFont> { Font(fontsObj, "Main en") } },
            new FontReplace { lng = "default", listFont = new List<UIFont> { Font(fontsObj, "Main default") } },
        };

        // Roots are only collected here. The order of this list is the order in which their
        // objects wake at the end of Build.
        var roots = new List<GameObject> { plugin.gameObject, fontsObj };
        roots.Add(Node(null, "TextManager", typeof(BaseTextManager)));
        roots.Add(Node(null, "Cloud", typeof(MyCloud)));
        roots.Add(Node(null, "InApp", typeof(MyInApp)));
        roots.Add(Node(null, "Achievements", typeof(Achiev)));

        var soundsObj = Node(null, "Sounds", typeof(Sounds));
        var sounds = soundsObj.GetComponent<Sounds>();
        // Each public AudioSource field of Sounds gets a child named after that field, holding a
        // new AudioSource, so adding such a field needs no change here.
        foreach (var f in typeof(Sounds).GetFields())
            if (f.FieldType == typeof(AudioSource)) f.SetValue(sounds, Comp<AudioSource>(soundsObj, f.Name));
        // Stars can be filled only after the loop, once Star1 to Star3 are no longer null.
        sounds.Stars = new[] { sounds.Star1, sounds.Star2, sounds.Star3 };
        roots.Add(soundsObj);
        roots.Add(Node(null, "Testing", typeof(Testing), typeof(Test_TextContents)));

        var camera = Node(null, "Camera", typeof(Camera), typeof(CameraRatio));
        camera.layer = LayerMask.NameToLayer("UI");
        roots.Add(camera);
        // UI Root copies the camera's layer before Automata is made, so Automata and every stage
        // inherit the UI layer.
        var ui = Node(null, "UI Root", typeof(UIRoot), typeof(UI_OLD));
        ui.layer = camera.layer;
        roots.Add(ui);
        // Reminders read their texts once Language (under UI Root) has put the saved language in force.
        roots.Add(Node(null, "Alerts", typeof(IOSLocalNotif)));

        var automata = Node(ui, "Automata", typeof(Automata));
        // BuildPrefabs runs first because InGame's drop zone takes the Target prefab it returns.
        var target = BuildPrefabs();
        BuildHome(automata);
        BuildInGame(automata, target);
        BuildHud(automata);
        BuildEndGame(automata);
        BuildPopups(automata);

        // Every stage except InGame is still active, so each one wakes along with UI Root. The
        // Letter and Target prefabs were already switched on in BuildPrefabs.
        foreach (var r in roots) r.SetActive(true);
    }

    static void BuildHome(GameObject automata)
    {
        var home = Node(automata, "Home", typeof(Home), typeof(SwitchTitle));
        var title = Comp<UITexture>(home, "Title");
        title.transform.localPosition = new Vector3(0, 250, 0);
        // App Name has no key: its text is the literal app_name, and it gets a TranslationCCText
        // in place of a Translate.
        var name = Text(home, "App Name", null, "app_name");
        name.gameObject.AddComponent<TranslationCCText>();
        var play = Button(home, "Play", "Play", 0, 80);
        // Play was given a key, so its Label exists to take the resize component.
        var resize = play.transform.Find("Label").gameObject.AddComponent<ResizeFontTranslation>();
        resize.FrenchResize = 80;
        Button(home, "More Games", "more_games", 0, 0);
        Sprite(Button(home, "Language", "languages", -200, -100), "Icon", "Flag_en", 40, 30);
        Button(home, "Facebook", "facebook", 200, -100);
        var share = Button(home, "Share", "share", 0, -100).transform.Find("Label").gameObject.AddComponent<TextResize>();
        share.resizeMe = true;
        share.targetSize = 150;
        var games = Button(home, "GameCenter", "scores", -200, -200);
        Sprite(Button(home, "Sound", null, 200, -200), "Background", "Btn_SoundOn_Off");
        var partner = Node(home, "Partner", typeof(UITexture), typeof(DalrevanButton), typeof(BoxCollider));
        partner.transform.localScale = new Vector3(120, 60, 1);

        var h = home.GetComponent<Home>();
        // gameCenter_Button is set to the icon sprite of the GameCenter button, not to the button
        // object.
        h.gameCenter_Button = Sprite(games, "Icon", "playgames", 40, 40);
        var st = home.GetComponent<SwitchTitle>();
        st.title = title;
        st.dalrevanLogo = partner.GetComponent<UITexture>();
        // Each texture is created from a width and a height. SwitchTitle receives one per language
        // or region field.
        st.dalrevanLogo.mainTexture = new Texture(240, 120);
        st.logo_en = new Texture(512, 128);
        st.logo_fr = new Texture(480, 128);
        st.logo_nl = new Texture(450, 128);
        st.dalrevan_en = new Texture(240, 100);
        st.dalrevan_frfr = new Texture(240, 120);
        st.dalrevan_frca = new Texture(240, 90);
    }

    static void BuildInGame(GameObject automata, GameObject target)
    {
        // InGame takes its layer before its children, so grid, zone and clocks all end up on the
        // InGame layer.
        var game = Node(automata, "InGame", typeof(InGame), typeof(Init));
        game.layer = LayerMask.NameToLayer("InGame");
        Node(game, "Grid", typeof(Grid)).transform.localPosition = new Vector3(-300, 0, 0);
        var zone = Node(game, "DropZone", typeof(DropZone), typeof(UIGrid), typeof(BoxCollider), typeof(Rigidbody));
        zone.transform.localPosition = new Vector3(-360, 200, 0);
        zone.GetComponent<BoxCollider>().isTrigger = true;
        // The zone's box is a trigger and carries a Rigidbody, and the zone gets the registered
        // Target prefab to build its slots from.
        zone.GetComponent<DropZone>().prefab_target = target;
        foreach (var n in new[] { "Bonus Clock: Timer", "Bonus Clock: Hint" }) {
            var c = Node(game, n, typeof(BonusClock));
            Text(c, "Label", null);
            // Both bonus clocks start hidden. BonusClock.Use shows one, and it hides itself when
            // its time runs out.
            c.SetActive(false);
        }
        // Left inactive, InGame never wakes here. Automata keeps it as the model, and each round
        // runs on a copy made by ResetStage.
        game.SetActive(false);
    }

    static void BuildHud(GameObject automata)
    {
        var hud = Node(automata, "HUD", typeof(HUD));
        hud.layer = LayerMask.NameToLayer("HUD");
        var clock = Node(hud, "Clock", typeof(Clock));
        Text(clock, "Elapsing", null);
        var stars = Node(clock, "Stars", typeof(Stars));
        for (int i = 1; i <= 3; i++) Sprite(stars, "Star " + i, "Star_On", 30, 30);
        foreach (var n in new[] { "Shop", "Solve", "Hint", "Timer" }) {
            var b = Node(hud, n, typeof(Bonus));
            var bonus = b.GetComponent<Bonus>();
            bonus.bonus_name = n;
            // Sprite names are built from the bonus name, so Timer uses Btn_Timer_On, Btn_Timer
            // and Btn_Timer_Empty. The BG sprite starts on the off one.
            bonus.bg_on = "Btn_" + n + "_On";
            bonus.bg_off = "Btn_" + n;
            bonus.bg_empty = "Btn_" + n + "_Empty";
            bonus.bg_lbl_on = "Count_On";
            bonus.bg_lbl_off = "Count";
            bonus.bg_lbl_empty = "Count_Empty";
            Sprite(b, "BG", bonus.bg_off);
            Text(b, "Label", null);
            Sprite(b, "BG Label", "Count", 30, 30);
        }
        Button(hud, "Back", null);
        var infos = Node(hud, "Infos");
        Text(infos, "Label Record", null);
        Text(infos, "Label Stars", null);
        Text(Node(hud, "Frame Time", typeof(MyDebug)), "Label", null);
    }

    static void BuildEndGame(GameObject automata)
    {
        // EndGame gets no popup title. A Title node with its own Label child is added instead.
        var end = Popup(automata, "EndGame", typeof(EndGame), null);
        Text(Node(end, "Title"), "Label", null);
        foreach (var n in new[] { "Money", "Words Record", "Stars Record", "Words in a row", "Stars in a row" })
            Text(end, n, null);
        var over = Node(end, "Time Over");
        // Each Time Over entry is a node holding a Label, not a label itself.
        foreach (var n in new[] { "Total Time", "Total Words", "Record Time", "Record Words" })
            Text(Node(over, n), "Label", null);
        var stars = Node(end, "Stars");
        for (int i = 1; i <= 3; i++) {
            var s = Node(stars, "Star " + i, typeof(EndGameStar));
            Sprite(s, "Star", "Star_Big");
            Sprite(s, "BG", "Star_Big_BG");
        }
        OldButton(end, "Exit", "exit", -200);
        OldButton(end, "Next", null, -200);
    }

    static void BuildPopups(GameObject automata)
    {
        var pause = Popup(automata, "Pause", typeof(Pause), "pause");
        Sprite(Button(pause, "Sound", null), "Background", "Btn_SoundOnBlue_Off");
        Button(pause, "Shop", "shop");
        Button(pause, "Exit", "exit");
        Button(pause, "Continue", "continue");
        Button(pause, "Other Games", "other_games");

        var quit = Popup(automata, "Quit", typeof(Quit), "quit_confirm");
        Button(quit, "Yes", "yes");
        Button(quit, "No", "no");
        Button(quit, "Other Games", "other_games");

        var shop = Popup(automata, "Shop", typeof(Shop), "shop");
        Button(shop, "Close", "close");
        Button(shop, "Buy Solve", "buy_solve");
        Button(shop, "Buy Hint", "buy_hint");
        Button(shop, "Buy Time", "buy_time");
        Button(shop, "Buy Trio", "buy_trio");
        foreach (var n in new[] { "Buy 500 Coins", "Buy 2,000 Coins", "Buy 10,000 Coins" }) {
            var b = Button(shop, n, null, 0, -300);
            // Each coin pack button gets a BuyButton whose price field points at its own Price
            // label.
            b.AddComponent<BuyButton>().price = Text(b, "Price", null);
        }

        var scores = Popup(automata, "Scores", typeof(Scores), "scores");
        OldButton(scores, "Leaderboard", "leaderboard", 100);
        OldButton(scores, "Achievements", "achievements", 0);
        // Google Sign's Label has no key, so the Translate with id login goes on the button object
        // itself.
        OldButton(scores, "Google Sign", null, -100).AddComponent<Translate>().id = "login";
        OldButton(scores, "Close", "close", -200);

        var difficulty = Popup(automata, "Difficulty", typeof(Difficulty), "choose_difficulty");
        // Difficulty finds these buttons by the names Normal and Hard.
        Button(difficulty, "Normal", "normal");
        Button(difficulty, "Hard", "hard");

        var language = Popup(automata, "Language", typeof(Language), "languages");
        // Language finds its buttons by the codes in its langs list, so a new language needs a
        // button here named by its code.
        Button(language, "en", "english");
        Button(language, "fr", "french");
    }

    static GameObject BuildPrefabs()
    {
        // Prefabs are roots, created inactive, and each is switched on as soon as it is
        // registered, before the roots of Build.
        var letter = Node(null, "Letter", typeof(Drag), typeof(Rigidbody), typeof(BoxCollider));
        letter.layer = LayerMask.NameToLayer("InGame");
        letter.GetComponent<BoxCollider>().size = new Vector3(80, 80, 1);
        Sprite(letter, "Halo", "Halo", 100, 100);
        Sprite(letter, "Shadow", Letter.sprite_normal);
        Sprite(letter, "Background", Letter.sprite_normal);
        Sprite(letter, "BackgroundChange", Letter.sprite_normal);
        // The letter's label is rescaled to 48 after Text has set it to 24.
        Text(letter, "Label", null).transform.localScale = new Vector3(48, 48, 1);
        Resources.Register("Letter", letter);
        letter.SetActive(true);

        var target = Node(null, "Target");
        Sprite(target, "Slot", "Target", 1, 1);
        Resources.Register("Target", target);
        target.SetActive(true);
        return target;
    }
}
