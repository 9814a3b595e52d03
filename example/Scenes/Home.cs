// "Home": the first scene. It also makes the game's persistent managers, once.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    // The parts of Home that belong to other areas, in their own files.
    static partial void SpinPopup(Transform canvas);
    static partial void StartPackPopup(Transform canvas);
    static partial void ShopManagers(GameObject managers);

    static void Managers()
    {
        if (Object.FindObjectOfType<ItemManager>(true) != null) return;
        var managers = Obj("Managers");
        managers.AddComponent<ItemManager>();
        managers.AddComponent<AnalysticManager>();
        managers.AddComponent<InAppManager>();
        managers.AddComponent<SubscriptionManager>();
        ShopManagers(managers);
        Add<Rentmanager>("Rentmanager");
    }

    /// <summary>UIRewardAll, which each scene with a back button has, its texts under their panels.</summary>
    public static UIRewardAll RewardPanel(Transform parent)
    {
        var reward = Add<UIRewardAll>("UIRewardAll", parent);
        reward.uiReward = Obj("uiReward", reward.transform);
        reward.txtReward = Text("txtReward", reward.uiReward.transform);
        reward.btnReward = Button("btnReward", reward.uiReward.transform);
        reward.uiRewardResult = Obj("uiRewardResult", reward.transform);
        reward.txtRewardResult = Text("txtRewardResult", reward.uiRewardResult.transform);
        reward.btnRewardResult = Button("btnRewardResult", reward.uiRewardResult.transform);
        return reward;
    }

    /// <summary>"Vip" and "DailyTask", whose scripts are not here: the back button to Home, with the reward panel it reads.</summary>
    static void BackToHome()
    {
        Add<EventBackButton>("EventBackButton").type = 1;
        RewardPanel(null);
    }

    /// <summary>The daily gift of days 1..28: 1000 gold a day, 10 drone tickets on the second day of
    /// each week and 10 crystal on the seventh.</summary>
    static void DailyGift(Transform canvas)
    {
        var gift = Add<UIDailyGiftNew>("UIDailyGiftNew", canvas, false);
        gift.giftId = new int[28];
        gift.giftAmount = new int[28];
        for (int day = 1; day <= 28; day++)
        {
            gift.giftId[day - 1] = day % 7 == 0 ? 2 : day % 7 == 2 ? 34 : 1;
            gift.giftAmount[day - 1] = day % 7 == 0 || day % 7 == 2 ? 10 : 1000;
        }
    }

    /// <summary>The small sprite parts of Home: a profile panel's close button, a touch-dimmed button,
    /// a flag, a discount label, and the buy-item dialog with its inspector-wired buttons.</summary>
    static void SmallParts(Transform canvas)
    {
        var panel = Obj("PanelProfile", canvas);
        var close = Add<ButonClose>("ButonClose", panel.transform);
        close.gameObject.AddComponent<BoxCollider2D>();
        close.listspace = new Sprite[1];
        var touch = Add<CheckingTouch>("CheckingTouch", canvas);
        touch.boxButton = touch.gameObject.AddComponent<BoxCollider2D>();
        touch.clButton = touch.gameObject.AddComponent<SpriteRenderer>();
        Add<WorldCupFlag>("WorldCupFlag", canvas).flag = new Sprite[31];
        Add<TxtDiscount>("TxtDiscount", canvas).skuSale = "";
        var buy = Add<UIDialogBuyItem>("UIDialogBuyItem", canvas, false);
        buy.listSprItem = new System.Collections.Generic.List<Sprite>(new Sprite[35]);
        Button("btnYes", buy.transform).onClick.AddPersistentListener(buy.OnClickYes);
        Button("btnNo", buy.transform).onClick.AddPersistentListener(buy.OnClickNo);
    }

    /// <summary>The settings popup: its close button and the two touch toggles, wired in the inspector to ItemManager.</summary>
    static void SettingPopup(Transform canvas)
    {
        var setting = Add<UISetting>("UISetting", canvas, false);
        setting.btnClose = Button("btnClose", setting.transform);
        var items = Object.FindObjectOfType<ItemManager>(true);
        setting.toggleDrag = Add<Toggle>("toggleDrag", setting.transform);
        setting.toggleDrag.onValueChanged.AddPersistentListener(items.ChangeDrag);
        setting.togglePositionDrag = Add<Toggle>("togglePositionDrag", setting.transform);
        setting.togglePositionDrag.onValueChanged.AddPersistentListener(items.ChangePositionDrag);
    }

    static void Home()
    {
        Managers();
        var canvas = Obj("Canvas").transform;
        var home = Add<HomeController>("HomeController", canvas);
        Buttons(home, "btnSingleplayer", "btnMultiplayer", "btnUpgrade", "btnDailyTask", "btnLeader", "btnService",
            "btnSpin", "btnSetting", "btnFirsttime", "btnVip", "btnCard", "btnBestSale", "btnAvatar");
        home.btnBestSale.gameObject.SetActive(false);
        home.iconShip = Add<Image>("iconShip", home.btnFirsttime.transform).gameObject;
        home.listSprShip = new System.Collections.Generic.List<Sprite>(new Sprite[6]);
        var buttons = Add<ButtonHomeController>("ButtonHomeController", canvas);
        Button("btnPlay", buttons.transform).onClick.AddPersistentListener(buttons.StartGame);
        Button("btnInvite", buttons.transform).onClick.AddPersistentListener(buttons.InviteFB);
        Add<EventBackButton>("EventBackButton", canvas).type = 0;
        RewardPanel(canvas);
        DailyGift(canvas);
        ProfilePopup(canvas);
        SmallParts(canvas);
        SettingPopup(canvas);
        SpinPopup(canvas);
        StartPackPopup(canvas);
    }
}
