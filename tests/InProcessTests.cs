/*
 * Tests that call the game code directly in the test process instead of through a Game child
 * process. xUnit builds one SceneFixture for the InProcessTests class before its first test. The
 * fixture gives the scene fresh temporary prefs and cloud paths, moves to the folder holding
 * WordGame.sln, builds the scene and runs the engine briefly. Every test then works on whatever
 * state that one scene holds.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The scene of the start built in this process, for what only a test's own call may do (a paid
/// purchase) and for the rules under the jobs.
/// </summary>
public class SceneFixture
{
    public SceneFixture()
    {
        // These are the variables the Game helper gives its child, set before the scene is built;
        // no WORDGAME_SEED is set here.
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        Environment.SetEnvironmentVariable("WORDGAME_PREFS", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        Environment.SetEnvironmentVariable("WORDGAME_CLOUD", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        Directory.SetCurrentDirectory(Game.Root);
        Scene.Build();
        Engine.Run(0.2f);
    }
}

public class InProcessTests : IClassFixture<SceneFixture>
{
    [Fact]
    public void PaidPurchase_CreditsThePack_AndNoAdIsShownAfter()
    {
        Assert.True(MyInApp.I.ready);
        Assert.Equal("0,99 €", Automata.I.shop.Get<Shop>().buy1.price.text);
        // Coin packs are bought from the shop, during a round.
        Automata.I.ResetStage("InGame");
        Engine.Run(0.1f);
        Bonus money = Automata.I.hud.Get<HUD>().money;
        int coins = money.quantity.v;
        // A purchase reported as false leaves the coin count unchanged; only the true report below
        // adds the 2000 coins.
        PluginScript.Instance.ReportPurchase(MyInApp.I.IdOfCoins(2000), false);
        Assert.Equal(coins, money.quantity.v);
        PluginScript.Instance.ReportPurchase(MyInApp.I.IdOfCoins(2000), true);
        Assert.Equal(coins + 2000, money.quantity.v);
        Assert.Equal(2000, MyInApp.I.coins_bought.v);
        // The ad id is read before ShowPub(1), so an unchanged id afterwards means no ad was shown
        // once coins were bought.
        int pub = D.pub_id;
        D.ShowPub(1);
        Assert.Equal(pub, D.pub_id);
    }

    [Fact]
    public void CloudImport_KeepsTheLargerOfEachCount()
    {
        Stats normal = Stats.Normal();
        Bonus shop = Automata.I.hud.FindFirst<Bonus>("Shop");
        Bonus hint = Automata.I.hud.FindFirst<Bonus>("Hint");
        normal.accumulated_words.v = 4;
        hint.quantity.v = 5;
        // Each Write(int) adds four little-endian bytes, so the blob is 22 ints: 12 counters, two
        // stats groups of three, and four bonus counts.
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        for (int i = 0; i < 12; i++) w.Write(i == 0 ? 9 : 0);      // Pref: normal then hard counters
        w.Write(7); w.Write(1); w.Write(2500);                    // Stats normal: stars, words, time (ms)
        w.Write(0); w.Write(0); w.Write(0);                       // Stats hard
        w.Write(shop.quantity.v + 40); w.Write(1); w.Write(0); w.Write(0); // Shop, Hint, Solve, Timer
        MyCloud.I.ImportBytes(ms.ToArray());
        // Each count keeps the larger of the local and cloud values. Total words come from the
        // cloud (9) and words stay at 4 over the cloud's 1. The 2500 ms reads as 2.5 seconds and
        // the hint stays at 5 over the cloud's 1.
        Assert.Equal(9, Pref.I.normal.total_words.v);
        Assert.Equal(7, normal.accumulated_stars.v);
        Assert.Equal(4, normal.accumulated_words.v);
        Assert.Equal(2.5f, normal.accumulated_time.v);
        Assert.Equal(5, hint.quantity.v);
        // The shop count took the cloud's larger value, 40 more than before, and its label was
        // refreshed to match.
        Assert.Equal("" + shop.quantity.v, shop.gameObject.Get<UILabel>("Label").text);
        // Exporting, importing that text and exporting again must give the same string.
        Assert.Equal(MyCloud.I.Export(), Export(MyCloud.I.Export()));
    }

    static string Export(string data)
    {
        MyCloud.I.Import(data);
        return MyCloud.I.Export();
    }

    [Fact]
    public void DropZone_EjectsAPlacedTile_WhenNoSlotIsFree()
    {
        var zoneObject = new GameObject("Zone Test");
        // The object stays inactive, so Unity does not call the components' Awake or Start while
        // the test drives the zone directly.
        zoneObject.SetActive(false);
        zoneObject.AddComponent<UIGrid>();
        DropZone zone = zoneObject.AddComponent<DropZone>();
        zone.prefab_target = (GameObject)Resources.Load("Target");
        zone.StartWith(new[] { "A", "B" });
        var tiles = new GameObject("Tiles Test");
        Letter a = Letter.Create(tiles, tiles, zoneObject, "A");
        Letter b = Letter.Create(tiles, tiles, zoneObject, "B");
        Letter c = Letter.Create(tiles, tiles, zoneObject, "A");
        zone.InsertAt(0, a.gameObject);
        zone.InsertAt(1, b.gameObject);
        // Both slots are full when c goes in at 0. c takes slot 0, b keeps slot 1 and a is pushed
        // out with index -1. c is an A, as slot 0 expects, so both slots are good.
        zone.InsertAt(0, c.gameObject);
        Assert.Same(c.gameObject, zone.letters[0]);
        Assert.Same(b.gameObject, zone.letters[1]);
        Assert.Equal(-1, a.index);
        Assert.True(zone.GoodIndex(0) && zone.GoodIndex(1));
        UnityEngine.Object.Destroy(tiles);
        UnityEngine.Object.Destroy(zoneObject);
    }

    [Fact]
    public void RandomWord_IsNotOneOfTheLastPicked()
    {
        var dict = new Dict();
        dict.Insert(new[] { "W", "O", "R", "D" });
        dict.Insert(new[] { "G", "A", "M", "E" });
        Loader.words = dict;
        Loader.words_lang = Pref.I.lang.v;
        Loader.difficulty = Loader.EASY;
        // With only two words and the last pick excluded, the second call must return the other
        // word.
        Assert.NotEqual(string.Concat(Loader.RandomWord()), string.Concat(Loader.RandomWord()));
        // Cleared so the two-word list does not stay in Loader for the other tests.
        Loader.words = null;
    }
}
