using ABIPlugins;
using Localization;
using UnityEngine.UI;

/// <summary>
/// Join-by-code dialog of the 1vs1 menu. A room code is the stake times 10000 plus four digits
/// (RoomCodeFactory), so the code tells the stake: below 1000 crystals, else gold. btnJoin hides
/// the dialog and joins that room when the player can cover the stake, else offers the shop;
/// btnClose only hides it.
/// </summary>
public class UIDialogJoin : SingletonPopup<UIDialogJoin>
{
    public InputField inputCode;
    public Button btnJoin;
    public Button btnClose;

    void Start()
    {
        btnJoin.onClick.AddListener(ClickJoin);
        btnClose.onClick.AddListener(Hide);
    }

    void ClickJoin()
    {
        int code;
        if (!int.TryParse(inputCode.text.Trim(), out code) || code < 10000)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_join_room_failed));
            return;
        }
        int stake = code / 10000;
        BetType betType = stake < 1000 ? BetType.Crystal : BetType.Gold;
        bool gold = betType == BetType.Gold;
        if (gold ? !Singleton<GoldInapp>.Instance.CheckGold(stake) : !Singleton<GoldInapp>.Instance.CheckCrystal(stake))
        {
            Hide(() => SingletonPopup<DialogConfirm>.Instance.Show(
                LocalizationManager.Instance.GetLocalizedValue(gold ? LocalizationKey.content_not_enough_gold_join_room : LocalizationKey.content_not_enough_crystal_join_room),
                () => SingletonPopup<DialogInapp>.Instance.Show(gold ? 0 : 3, true)));
            return;
        }
        PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(ItemManager.maxPlayer, stake, betType, null, code.ToString());
        Hide(() => TSingleton<PvPGameFlowHandler>.Instance.JoinRoomWithCode(config));
    }
}
