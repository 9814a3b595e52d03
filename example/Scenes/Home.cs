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
        Add<ButtonHomeController>("ButtonHomeController", canvas);
        Add<EventBackButton>("EventBackButton", canvas).type = 0;
        RewardPanel(canvas);
        SpinPopup(canvas);
        StartPackPopup(canvas);
    }
}
