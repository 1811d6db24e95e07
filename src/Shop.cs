/*
 * Runs the in-game shop, where four buttons spend coins from the HUD money on bonuses. When the
 * balance is short, a button opens the first coin in-app purchase instead. Solve, hint and time
 * each add one unit of their bonus, and trio adds one of each. On start the three coin pack
 * buttons are found and hidden. The popup background is then resized to end at the first pack's
 * position, and the panel is prepared to slide in.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    HUD hud;

    public BuyButton buy1;
    public BuyButton buy2;
    public BuyButton buy3;

    void Start()
    {
        D.Log("Shop:Start");
        SuckLess.Get(gameObject, "Close").OnClick().run =
            () => { OnBack(); };
        hud = Automata.I.hud.Get<HUD>();
        // Prices in coins are solve 10, hint 15, time 10 and trio 30. For example, with 12 coins
        // hint fails the check and opens the purchase, while solve leaves 2.
        SuckLess.Get(gameObject, "Buy Solve").OnClick().run = () =>
        {
            int price = 10;
            if (hud.money.quantity.v < price)
            {
                D.track("Shop/BuySolve/Coins/500");
                // This falls back to buying coins without charging anything or granting the bonus.
                MyInApp.I.BuyCoins(MyInApp.I.coins_inapp1);
                return;
            }
            hud.money.Add(-price);
            D.track("Shop/Buy/Solve");
            Buy(10, hud.solve);
        };
        SuckLess.Get(gameObject, "Buy Hint").OnClick().run = () =>
        {
            int price = 15;
            if (hud.money.quantity.v < price)
            {
                D.track("Shop/BuyHint/Coins/500");
                MyInApp.I.BuyCoins(MyInApp.I.coins_inapp1);
                return;
            }
            hud.money.Add(-price);
            D.track("Shop/Buy/Hint");
            Buy(10, hud.hint);
        };
        SuckLess.Get(gameObject, "Buy Time").OnClick().run = () =>
        {
            int price = 10;
            if (hud.money.quantity.v < price)
            {
                D.track("Shop/BuyTime/Coins/500");
                MyInApp.I.BuyCoins(MyInApp.I.coins_inapp1);
                return;
            }
            hud.money.Add(-price);
            D.track("Shop/Buy/Time");
            Buy(10, hud.timer);
        };
        SuckLess.Get(gameObject, "Buy Trio").OnClick().run = () =>
        {
            int price = 30;
            if (hud.money.quantity.v < price)
            {
                D.track("Shop/BuyTrio/Coins/500");
                MyInApp.I.BuyCoins(MyInApp.I.coins_inapp1);
                return;
            }
            hud.money.Add(-price);
            D.track("Shop/Buy/Trio");
            // Trio grants one solve, one hint and one timer for 30 coins, against 35 when bought
            // separately.
            Buy(10, hud.solve);
            Buy(10, hud.hint);
            Buy(10, hud.timer);
        };

        buy1 = SuckLess.FindFirst<BuyButton>(gameObject, "Buy 500 Coins");
        buy2 = SuckLess.FindFirst<BuyButton>(gameObject, "Buy 2,000 Coins");
        buy3 = SuckLess.FindFirst<BuyButton>(gameObject, "Buy 10,000 Coins");

        // The buttons are deactivated right after lookup, but buy1's position is still used below
        // to size the background.
        buy1.gameObject.SetActive(false);
        buy2.gameObject.SetActive(false);
        buy3.gameObject.SetActive(false);

        // The background height becomes its own y minus buy1's y, after buy1's position is scaled
        // by SuckLess.Inv of the parent's scale. For example, a scaled y of -100 with the
        // background at 50 gives a height of 150.
        UISprite sprite = SuckLess.FindFirst<UISprite>(gameObject, "Popup Background");
        Vector3 localPosition = buy1.transform.localPosition;
        Vector3 scale = sprite.transform.parent.localScale;
        localPosition.Scale(SuckLess.Inv(scale));
        SuckLess.WithH(sprite.transform, -(localPosition.y - sprite.transform.localPosition.y));

        GameObject panel = SuckLess.Get(gameObject, "Panel");
        StdAnim anim = SuckLess.Add<StdAnim>(gameObject);
        anim.target = panel;
        // The start point is the resting position passed through DecY with UI_OLD.height. target
        // was assigned first, so the resting position stays as the end point.
        anim.from = panel.transform.localPosition.DecY(UI_OLD.height);
        anim.Prepare();
    }

    /// <summary>
    /// Adds one unit to the bonus and refreshes the HUD. Coins are taken by the click handlers
    /// before this is called.
    /// </summary>
    void Buy(int price, Bonus b)
    {
        b.Add(1);
        hud.RefreshInfos();
    }

    void OnEnter()
    {
        ImportHUD();
    }

    void OnLeave()
    {
        ExportHUD();
    }

    /// <summary>
    /// Closing returns to the game, not to the Home stage that the quit and scores screens use.
    /// </summary>
    public void OnBack() { D.track("Shop/OnBack"); Automata.BackToGame(); }

    void ImportHUD()
    {
    }

    void ExportHUD()
    {
    }

    /// <summary>
    /// Applies layer m to g and then recursively to every descendant through the transform
    /// hierarchy.
    /// </summary>
    void SetLayer(GameObject g, int m)
    {
        g.layer = m;
        foreach (Transform t in g.transform)
        {
            SetLayer(t.gameObject, m);
        }
    }
}
