// Home's lucky-spin popup (SpinController): the spin tab with the 14-slot wheel, and the other tab
// with the ship-8 wheel (SpinNewSpaceShip).
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>The wheel's slots as its art shows them, slot 1 first, clockwise (what EndRotate gives).</summary>
    static readonly string[] WheelSlots = { "Spaceship 8 x1", "Bomb x1", "Gold x10000", "Life x1", "Spaceship 7 x1",
        "Gold x3000", "Spaceship 4 x1", "Power Up x1", "Spaceship 5 x1", "Gold x1000", "Spaceship 6 x1", "Super Power x1",
        "Gold x5000", "Shield x1" };

    static partial void SpinPopup(Transform canvas)
    {
        var spin = Add<SpinController>("SpinController", canvas, false);
        spin.panelSpin = Obj("panelSpin", spin.transform);
        spin.panelChest = Obj("panelChest", spin.transform, false);
        Buttons(spin, "btnTabSpin", "btnTabChest", "btnClose");
        var panel = spin.panelSpin.transform;
        // The light behind the wheel, which RollObject keeps turning while the spin tab is open.
        Add<RollObject>("lightSpin", panel).speedRoll = 30f;
        spin.bgSpin = Obj("bgSpin", panel).transform;
        for (int i = 0; i < WheelSlots.Length; i++)
        {
            var slot = Add<SpriteRenderer>(WheelSlots[i], spin.bgSpin).transform;
            slot.localRotation = Quaternion.Euler(0, 0, -i * 360f / 14);
        }
        foreach (var f in new[] { "btnSpin", "btnGoldSpin", "btnFreeSpin", "btnVideoAds" }) Set(spin, f, Button(f, panel));
        Text("txtGoldSpin", spin.btnGoldSpin.transform);
        spin.txtNumSpin = Text("txtNumSpin", panel);
        spin.coutDownFree = Text("coutDownFree", spin.btnFreeSpin.transform);
        spin.txtFree = Text("txtFree", spin.btnFreeSpin.transform);

        var ship8 = Add<SpinNewSpaceShip>("SpinNewSpaceShip", spin.panelChest.transform);
        ship8.gameObject.AddComponent<SpriteRenderer>();
        ship8.gameObject.AddComponent<BoxCollider2D>();
        foreach (var f in new[] { "addSpin", "chanceCrystal" }) Set(ship8, f, SpriteButton<EventClickButton>(f, ship8.transform));
        foreach (var f in new[] { "coutSpin", "coutCrystal", "chanceGift" }) Set(ship8, f, Add<TextMesh>(f, ship8.transform));
        foreach (var f in new[] { "begin", "done" }) Set(ship8, f, Add<SoundFollow>(f, ship8.transform));
        ship8.percentSpin = Add<Image>("percentSpin", ship8.transform);
        ship8.percentSpin.type = Image.Type.Filled;
        var gift = SpriteButton<GiftSpinController>("giftSpinObj", ship8.transform);
        gift.gameObject.SetActive(false);
        gift.listGift = new GameObject[2];
        gift.txtMessage = Add<TextMesh>("txtMessage", gift.transform);
        ship8.giftSpinObj = gift;
    }

    /// <summary>A sprite button: a component that takes the mouse messages on an object with a collider.</summary>
    static T SpriteButton<T>(string name, Transform parent) where T : Component
    {
        var c = Add<T>(name, parent);
        c.gameObject.AddComponent<BoxCollider2D>();
        return c;
    }
}
