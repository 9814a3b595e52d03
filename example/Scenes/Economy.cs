// The shop side of the game: the store's products and the shop popup on the persistent managers,
// Home's start-pack, sale and subscription popups, and the "Card" scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>The store's product ids, as the inspector lists them; the index sets the VIP points.</summary>
    static string Sku(int i) { return "sku" + i; }

    static partial void RegisterEconomy()
    {
        Engine.AddScene("Card", Card);
    }

    /// <summary>
    /// Expects InAppManager to already be on managers, because its product list is written first.
    /// </summary>
    static partial void ShopManagers(GameObject managers)
    {
        // Lists 69 product ids, "sku0" through "sku68", so a product's list index equals its
        // number.
        managers.GetComponent<InAppManager>().skuListAndroid = Enumerable.Range(0, 69).Select(Sku).ToList();
        // The shop: its tabs (gold, items, drone tickets, crystal) and what each button buys (no
        // caller opens the items tab).
        var shop = Add<DialogInapp>("DialogInapp", managers.transform, false);
        // Creates four tab objects; the index into this array is the tab number used by the rows
        // below.
        shop.tabs = new[] { "tabGold", "tabItems", "tabTickets", "tabCrystal" }.Select(t => Obj(t, shop.transform)).ToArray();
        // Each row is a tab index, a button name, a coin value and a product number. For example,
        // (2, "tickets10", 4, 28) puts a button under tabTickets that sells "sku28" with coin
        // value 4. No row uses tab 1, so tabItems stays empty.
        var items = new (int tab, string name, int coin, int sku)[] { (0, "gold2000", 2000, 12), (0, "gold13000", 13000, 14),
            (0, "gold70000", 70000, 16), (2, "tickets10", 4, 28),
            (3, "crystal2", 112, 48), (3, "crystal20", 110, 49), (3, "crystal400", 107, 50) };
        // All three arrays are projected from the same rows in the same order, so btnBuy[i],
        // skuBuy[i] and coinBuy[i] describe one item.
        shop.btnBuy = items.Select(x => Button(x.name, shop.tabs[x.tab].transform)).ToArray();
        shop.skuBuy = items.Select(x => Sku(x.sku)).ToArray();
        shop.coinBuy = items.Select(x => x.coin).ToArray();
        shop.btnClose = Button("btnClose", shop.transform);
        Button("btnRestore", shop.transform).onClick.AddListener(() => InAppManager.Instance.RestorePurchases());
    }

    /// <summary>
    /// These two arrays run in parallel: pack n uses index n - 2.
    /// </summary>
    static readonly int[] packSkus = { 1, 2, 3, 4, 5 };
    static readonly string[] packPrices = { "$1.99", "$2.99", "$4.99", "$9.99", "$9.99" };

    static partial void StartPackPopup(Transform canvas)
    {
        var packs = Add<StartPackController>("StartPackController", canvas, false);
        packs.btnClose = Button("btnClose", packs.transform);
        packs.listPack = new List<UIElementStartpack>();
        // Packs are numbered 2 to 6. Pack 2 takes packSkus[0] = 1, giving "sku1" at "$1.99"; pack
        // 6 gets "sku5" at "$9.99".
        for (int n = 2; n <= 6; n++)
        {
            var pack = Add<UIElementStartpack>("pack" + n, packs.transform);
            packs.listPack.Add(pack);
            var buy = pack.gameObject.AddComponent<BuyStartPack>();
            pack.gameObject.AddComponent<BoxCollider2D>();
            buy.index = n;
            buy.sku = Sku(packSkus[n - 2]);
            buy.priceDefault = packPrices[n - 2];
            buy.doneBuy = Text("owned", pack.transform, "Owned").gameObject;
            buy.activeBuy = Obj("buy", pack.transform);
            buy.txtPrice = Add<TextMesh>("price", buy.activeBuy.transform);
        }
        var recommend = Add<UIRecommendStartpack>("UIRecommendStartpack", canvas, false);
        Buttons(recommend, "btnBuy", "btnClose");
        // The recommendation popup offers the same five pack products as the pack list.
        recommend.skuPack = packSkus.Select(Sku).ToArray();
        var sale = Add<DialogSaleItem>("DialogSaleItem", canvas, false);
        Buttons(sale, "btnBuy", "btnClose");
        // Range(30, 17) yields the sale products "sku30" through "sku46".
        sale.skuSale = Enumerable.Range(30, 17).Select(Sku).ToArray();
        var sub = Add<UiSubscription>("UiSubscription", canvas, false);
        sub.btnBuy = new[] { "buyGolden", "buyCrystal", "buyLegendary" }.Select(b => Button(b, sub.transform)).ToArray();
        // The subscription products follow the button order: buyGolden is "sku65", buyCrystal
        // "sku66" and buyLegendary "sku67".
        sub.skuSub = new[] { Sku(65), Sku(66), Sku(67) };
        Button("btnSubscription", canvas).onClick.AddListener(() => UiSubscription.Instance.Show());
    }

    // The cards: each with its saved key, its gold price, its other way of paying (crystal price,
    // or an in-app product where sku is set) and the stars it needs.
    static readonly (string id, int gold, int crystal, int sku, int stars)[] cards = { ("CardSheildTime", 10000, 50, 0, 5),
        ("CardTimeSuper", 10000, 50, 0, 5), ("CardDamage", 30000, 0, 8, 20), ("CardPower", 30000, 0, 10, 20),
        ("CardSnowBullet", 50000, 250, 0, 40), ("CardSnowEnemy", 50000, 250, 0, 40), ("CardBombDamage", 80000, 400, 0, 60),
        ("CardDroneTime", 80000, 400, 0, 60), ("CardQuestDrop", 100000, 0, 13, 80) };

    static void Card()
    {
        var manager = Add<CardManager>("CardManager");
        var list = Obj("cards", manager.transform, false);
        // The card list starts inactive and is handed to CardStart through objCard.
        Add<CardStart>("CardStart").objCard = list;
        // Each array is sized 9 to match the nine rows of cards, and slot i of each belongs to
        // card i.
        manager.listCard = new GameObject[9];
        manager.listSelect = new GameObject[9];
        manager.changeList = new ImageChange[9];
        for (int i = 0; i < 9; i++)
        {
            var c = cards[i];
            // The lambda captures index, a fresh copy on each pass. Capturing i would share the
            // single loop variable, so every click would pass its final value, 9.
            int index = i;
            var icon = Button(c.id, list.transform);
            icon.onClick.AddListener(() => CardManager.Instance.OnLickCard(index));
            manager.changeList[i] = icon.gameObject.AddComponent<ImageChange>();
            manager.changeList[i].listSprite = new Sprite[4];
            manager.listSelect[i] = Obj("selected", icon.transform, false);
            var mark = Add<BuyCardManager>("mark", icon.transform);
            mark.idCard = c.id;
            mark.typeCard = 1;
            mark.notBuy = true;
            mark.txtHaveThis = Text("owned", icon.transform, "Owned").gameObject;
            mark.sameThis = Text("locked", icon.transform, "Locked").gameObject;
            // txtRequire is the Text component of the same "Locked" label that sameThis points to.
            mark.txtRequire = mark.sameThis.GetComponent<Text>();

            var info = Obj(c.id + "Info", manager.transform, false);
            manager.listCard[i] = info;
            var owned = Text("owned", info.transform, "Owned").gameObject;
            var require = Text("require", info.transform);
            var gold = CardBuy("buyGold", info.transform, c.id, 0, c.gold, c.stars);
            // A card with a product number gets an in-app button with typeBuy 2, no cost and no
            // star requirement; any other card gets a crystal button with typeBuy 1. For example,
            // CardDamage (sku 8) sells as "sku8" at "$4.99", while CardSheildTime costs 50 crystal
            // and needs 5 stars.
            var other = c.sku > 0 ? CardBuy("buyInapp", info.transform, c.id, 2, 0, 0) : CardBuy("buyCrystal", info.transform, c.id, 1, c.crystal, c.stars);
            if (c.sku > 0)
            {
                other.skuInapp = Sku(c.sku);
                other.costInapp = "$4.99";
            }
            // Both of a card's buy buttons share its "owned" and "require" texts, and each one's
            // sameThis points at the other button.
            foreach (var (buy, same) in new[] { (gold, other), (other, gold) })
            {
                buy.txtHaveThis = owned;
                buy.txtRequire = require;
                buy.sameThis = same.gameObject;
            }
        }
        // "CardMore" passes 9, one past the last card index, 8.
        Button("CardMore", list.transform).onClick.AddListener(() => CardManager.Instance.OnLickCard(9));
        var back = Add<EventBackButton>("EventBackButton");
        back.type = 1;
        Button("btnBack", back.transform).onClick.AddListener(back.HandlerClick);
        RewardPanel(null);
    }

    /// <summary>A card's buy button (a sprite with a collider and its price), for one way of paying.</summary>
    static BuyCardManager CardBuy(string name, Transform parent, string id, int typeBuy, int cost, int stars)
    {
        var buy = SpriteButton<BuyCardManager>(name, parent);
        Add<TextMesh>("cost", buy.transform);
        buy.idCard = id;
        buy.typeCard = 1;
        // typeBuy is 0 for gold, 1 for crystal and 2 for in-app, as passed in by Card.
        buy.typeBuy = typeBuy;
        buy.cost = cost;
        buy.requireStar = stars;
        return buy;
    }
}
