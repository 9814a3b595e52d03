// "Upgrade": the hangar that Home's btnUpgrade opens. The main-ship and drone tabs (UIUpgradeShip),
// the drone panel (UIMiniShip), the ship picker with its skin panels and its rent offer
// (IconPickUpgrade), the CP info, confirm and shop popups, and the back button (type 2).
using System.Collections.Generic;
using AbiClientLib.Data;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    static partial void RegisterUpgrade()
    {
        // The hangar is registered as the "Upgrade" scene.
        Engine.AddScene("Upgrade", Upgrade);
    }

    static void Upgrade()
    {
        var canvas = Obj("Canvas").transform;
        var up = Add<UIUpgradeShip>("UIUpgradeShip", canvas);
        Buttons(up, "tabMainShip", "tabMiniShip", "btnInfoCP");
        // Each tab gets its own Gradient child.
        Add<Gradient>("Gradient", up.tabMainShip.transform);
        Add<Gradient>("Gradient", up.tabMiniShip.transform);
        // Only the main-ship group starts active. The drone group, drone panel and drone selection
        // start hidden.
        up.groupMain = Obj("groupMain", up.transform);
        up.groupMini = Obj("groupMini", up.transform, false);
        up.uiMini = Obj("uiMini", up.transform, false);
        up.selectMini = Obj("selectMini", up.transform, false);
        // These arrays are only sized here; their entries stay null.
        up.listMainLock = new GameObject[10];
        up.listMainUnlock = new GameObject[10];
        up.starMain = new Image[5];
        up.txtPieceLock = Text("txtPieceLock", up.groupMain.transform);
        up.txtPieceUnlock = Text("txtPieceUnlock", up.groupMain.transform);

        // The skin panels, each opened by its ship's skin button (wired in the inspector).
        up.uiMainSkin = Obj("uiMainSkin", up.transform, false);
        up.mainSkin = new GameObject[8];
        var pick = Add<IconPickUpgrade>("IconPickUpgrade", canvas);
        pick.uiUpgrade = up;
        for (int i = 0; i < 8; i++)
        {
            // Each skin panel starts hidden and is also stored in the IconPickUpgrade field of the
            // same name, skin1 to skin8.
            var skin = up.mainSkin[i] = Obj("skin" + (i + 1), up.uiMainSkin.transform, false);
            Set(pick, skin.name, skin);
            // skin is declared inside the loop body, so each button's handler holds its own panel.
            // A click hides groupMain and shows the skin container and that one panel. Nothing
            // here reverses it.
            Button("btnSkin" + (i + 1), up.groupMain.transform).onClick.AddListener(() =>
            {
                up.groupMain.SetActive(false);
                up.uiMainSkin.SetActive(true);
                skin.SetActive(true);
            });
        }

        var mini = up.groupMini.transform;
        up.txtNameMini = Text("txtNameMini", mini);
        up.btnBack = Button("btnBack", mini);
        up.btnNext = Button("btnNext", mini);
        up.listMiniShip = new GameObject[5];
        up.btnMiniShip = new Button[5];
        for (int i = 0; i < 5; i++)
        {
            // The copy is needed because the for loop's i is one shared variable. Handlers
            // capturing i would all see its final value, 5, and call ClickSelectMini(5).
            int index = i;
            var b = up.btnMiniShip[i] = Button("btnMiniShip" + (i + 1), mini);
            // Each drone button swaps between 2 sprites.
            b.gameObject.AddComponent<ImageChange>().listSprite = new Sprite[2];
            b.onClick.AddListener(() => up.ClickSelectMini(index));
        }

        // The drone panel sits under uiMini, which is hidden, so the panel is hidden until uiMini
        // is shown.
        var panel = up.uiMiniShip = Add<UIMiniShip>("UIMiniShip", up.uiMini.transform);
        // Each of the five drones gets a list of ten null image slots.
        panel.imgIndexShip1 = new List<Image>(new Image[10]);
        panel.imgIndexShip2 = new List<Image>(new Image[10]);
        panel.imgIndexShip3 = new List<Image>(new Image[10]);
        panel.imgIndexShip4 = new List<Image>(new Image[10]);
        panel.imgIndexShip5 = new List<Image>(new Image[10]);
        panel.unlockShip = new GameObject[5];
        panel.imgStar = new Image[5];
        panel.uiUnlock = Obj("uiUnlock", panel.transform);
        panel.requireUnlockObj = Obj("requireUnlockObj", panel.transform);
        panel.txtRequireUnlock = Text("txtRequireUnlock", panel.requireUnlockObj.transform);
        panel.upgradeMaxTicket = Text("upgradeMaxTicket", panel.uiUnlock.transform, "MAX").gameObject;
        panel.upgradeMaxPiece = Text("upgradeMaxPiece", panel.uiUnlock.transform, "MAX").gameObject;
        // Makes a button and any texts under it, and stores each in the panel field of the same
        // name. For example, Costs("btnUpgradePiece", ..., "txtUpgradePiece") sets
        // panel.btnUpgradePiece and panel.txtUpgradePiece.
        void Costs(string button, Transform parent, params string[] texts)
        {
            var b = Button(button, parent);
            Set(panel, button, b);
            foreach (var t in texts) Set(panel, t, Text(t, b.transform));
        }
        // The upgrade buttons live under uiUnlock. The unlock buttons sit directly on the panel.
        Costs("btnUpgradeTicket", panel.uiUnlock.transform, "txtUpgradeTicket", "txtUpgradeGold");
        Costs("btnUpgradePiece", panel.uiUnlock.transform, "txtUpgradePiece");
        Costs("btnUnlockTicket", panel.transform, "txtUnlockTicket", "txtUnlockGold");
        Costs("btnUnlockPiece", panel.transform, "txtUnlockPiece");

        // The rent offer: ten minutes of ship 1's top power; RentPack1 marks the offer taken.
        pick.uiRentGun = Obj("uiRentGun", pick.transform, false);
        pick.btnRent = Button("btnRent", pick.uiRentGun.transform);
        pick.rentPack = new Mini_RentPack { _reference = "RentPack1", index = 1 };
        // timeRent 600 is the rent length in seconds.
        pick.timeRent = 600;
        pick.fxUnlock = Obj("fxUnlock", pick.transform, false);
        pick.fxUpgrade = Obj("fxUpgrade", pick.transform, false);
        pick.notiSpaceship = Obj("notiSpaceship", pick.transform, false);

        // pick.txtCP and info.txtCP are two separate text objects that share the name txtCP.
        pick.txtCP = Text("txtCP", pick.transform);
        var info = Add<PanelCPInfo>("PanelCPInfo", canvas, false);
        info.txtCP = Text("txtCP", info.transform);
        // The confirm dialog is made hidden and is not stored in any field here.
        Add<DialogConfirm>("DialogConfirm", canvas, false);
        Buttons(info, "btnClose");
        Add<EventBackButton>("EventBackButton", canvas).type = 2;
        RewardPanel(canvas);
    }
}
