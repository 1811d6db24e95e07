/*
 * Maps coin packs to store product ids and credits purchases. Start makes the first instance the
 * singleton and creates persisted values for whether the player has paid and how many coins were
 * bought. It also subscribes to the plugin's price and purchase events. Once the first product's
 * price is known, the shop shows all three prices and BuyCoins starts working. A completed
 * purchase adds the pack's coins to the HUD money, and CoinsValue and IdOfCoins use the Android
 * ids.
 */
using System;
using System.IO;
using UnityEngine;


using UnityEngine.UI;

public class MyInApp : MonoBehaviour
{
    static MyInApp instance;
    public bool ready;
    private MyInApp() { }

    public Persistant<bool> payed_once;
    public Persistant<int> coins_bought;
    public int coins_inapp1 = 500;
    public int coins_inapp2 = 2000;
    public int coins_inapp3 = 10000;

    private string id_inapp1 = "com.renrivan.game.FindTheWord.500coins";
    private string id_inapp2 = "com.renrivan.game.FindTheWord.2000coins";
    private string id_inapp3 = "com.renrivan.game.FindTheWord.10000coins";
    private string android_id_inapp1 = "com.renrivan.game.FindTheWord.InApp1";
    private string android_id_inapp2 = "com.renrivan.game.FindTheWord.InApp2";
    private string android_id_inapp3 = "com.renrivan.game.FindTheWord.InApp3";

    void Start()
    {
        // Later instances return at once, so they never subscribe and their persisted fields stay
        // unset.
        if (instance != null) return;
        instance = this;

        var prefix = "inapp_";
        payed_once = new Persistant_bool(prefix + "payed_once", false);
        coins_bought = new Persistant_int(prefix + "coins_bought", 0);
        PluginScript.Instance.InAppPrice += OnInAppPrice;
        PluginScript.Instance.InApp += OnInApp;
    }

    public int iOS_CoinsValue(string id)
    {
        if (id == id_inapp1) return coins_inapp1;
        if (id == id_inapp2) return coins_inapp2;
        if (id == id_inapp3) return coins_inapp3;
        // An unknown id yields 0 coins, so a purchase of an unmatched product adds nothing.
        return 0;
    }

    public int Android_CoinsValue(string id)
    {
        if (id == android_id_inapp1) return coins_inapp1;
        if (id == android_id_inapp2) return coins_inapp2;
        if (id == android_id_inapp3) return coins_inapp3;
        return 0;
    }

    public int CoinsValue(string c)
    {
        return Android_CoinsValue(c);
    }

    public string IdOfCoins(int c)
    {
        return Android_IdOfCoins(c);
    }

    public string iOS_IdOfCoins(int c)
    {
        if (c == coins_inapp1) return id_inapp1;
        if (c == coins_inapp2) return id_inapp2;
        if (c == coins_inapp3) return id_inapp3;
        return null;
    }

    public string Android_IdOfCoins(int c)
    {
        if (c == coins_inapp1) return android_id_inapp1;
        if (c == coins_inapp2) return android_id_inapp2;
        if (c == coins_inapp3) return android_id_inapp3;
        return null;
    }

    public void BuyCoins(int coins)
    {
        Debug.Log("[inapp] BuyCoins " + coins + " (ready = " + ready + ")");
        if (!ready) return;
        string id = IdOfCoins(coins);
        // The amount is a tenth of the pack, computed in integer math with the product first: 500
        // gives 1500 / 30 = 50, and 2000 gives 200.
        var coinsForVideoCoins = 3 * coins / 30;
        var title = BaseTextManager.GetText("title_buy_coins").Replace("XXX", "" + coins);
        var desc = BaseTextManager.GetText("descr_buy_coins").Replace("XXX", "" + coinsForVideoCoins);
        var requestId = "Purchase - " + id;
        Debug.Log("[inapp] showBuyFeature " + id + " (title = " + title + ", descr = " + desc + ")");
        PluginScript.Instance.showBuyFeature(id, title, desc, requestId);
    }

    public void OnInAppPrice(string id, string price)
    {
        CheckInAppPrice();
    }

    public void CheckInAppPrice()
    {
        // Only the first product's price gates this. While it is empty, the price texts stay as
        // they are and ready stays false, so BuyCoins returns early.
        if (string.IsNullOrEmpty(PluginScript.Instance.listInApp[0].price)) return;

        var shop = Automata.I.shop.Get<Shop>();
        shop.buy1.price.text = PluginScript.Instance.listInApp[0].price;
        shop.buy2.price.text = PluginScript.Instance.listInApp[1].price;
        shop.buy3.price.text = PluginScript.Instance.listInApp[2].price;
        ready = true;
    }    

    public void OnInApp(bool buy, PluginProps.InAppType type, string id)
    {
        // Every event is tracked, failed ones included, before coins are credited, and only a buy
        // of type InAppBuyed credits them.
        D.track("InApp/" + buy + "/" + type);
        if (!buy) return;
        if (type != PluginProps.InAppType.InAppBuyed) return;
        var tickets = CoinsValue(id);
        Automata.I.hud.Get<HUD>().money.quantity.v += tickets;
        Automata.I.hud.Get<HUD>().RefreshInfos();
        coins_bought.v += tickets;
        payed_once.v = true;
    }

    /*
     * Cloud
     */

    public void _CloudSave(BinaryWriter s)
    {
        s.Write(payed_once.v ? 1 : 0);
        s.Write(coins_bought.v);
    }

    public void _CloudLoad(BinaryReader s)
    {
        // Merging never lowers local state. payed_once stays true once either side is true, and
        // coins_bought keeps the larger count, e.g. local 2000 and cloud 500 keep 2000.
        payed_once.v = (s.ReadInt32() != 0) || payed_once.v;
        coins_bought.v = Math.Max(coins_bought.v, s.ReadInt32());
    }

    public static MyInApp I { get { return instance; } }
}
