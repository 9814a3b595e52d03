/*
 * Shows a play-with-me offer in chat and lets the player join its PvP room. SetAdapter fills it
 * from PWMData. OnClickJointPWM checks level and balance, then runs DisablePWM, SendJointPWM and a
 * join by room code in that order. The join goes back to the same private or public channel as a
 * JointPWM message.
 */
using UnityEngine;
using UnityEngine.UI;
using TordeFen;

public class UIPlayWithMeItem : UIMessageBase
{
    public GameObject FullInfoGroup;
    public GameObject pwmRaiseEvent;
    public Text level;
    public Text cp;
    public Text bet;
    public Image betTypeIcon;
    public ImageChange betIcon;
    public RawImage avatar;
    public Button pwmButton;

    /// <summary>
    /// Cleared by DisablePWM, so each row can be joined at most once.
    /// </summary>
    bool isWaitingForOpt = true;
    public PWMData    data { get; set; }
    public ChannelData channelInfo { get; set; }        

    public void SetAdapter(ChatUserData user, PWMData data, ChannelData channel, bool isOptMessage, bool isPrivateChannel)
    {
        this.data        = data;
        this.info        = user;
        this.channelInfo = channel;
        this.isPrivateChannel = isPrivateChannel;

        // Opt rows show the full offer: level, combat value, bet and the bet-type icon, index 1
        // for gold and 0 otherwise. Other rows show only the raise-event object and the time.
        if (isOptMessage)
        {
            FullInfoGroup.SetActive(true);
            pwmRaiseEvent.SetActive(false);
            userInfo.text = string.Format("<color=#fb078b>{0}</color> {1}", user.Nickname, string.Format("{0:hh:mm:ss tt}", System.DateTime.Now));
            level.text     = data.level.ToString();
            cp.text        = data.combat.ToString();
            bet.text       = "PVP " + data.bet.ToString();
            betIcon.ChangeImageUI(data.betType == BetType.Gold ? 1 : 0, false);
        }
        else
        {
            FullInfoGroup.SetActive(false);
            pwmRaiseEvent.SetActive(true);
            userInfo.text = string.Format("{0}", string.Format("{0:hh:mm:ss tt}", System.DateTime.Now));
        }
    }

    public void OnClickJointPWM()
    {
        if (!isWaitingForOpt) return;

        // A stored Level below 5 blocks joining and shows the campaign message instead.
        if (PlayerPrefs.GetInt("Level") < 5)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 4));
            return;
        }

        // && binds before ||, so the player needs enough gold for a gold bet or enough crystal for
        // a crystal bet.
        if (data.betType == BetType.Gold && GoldInapp.Instance.CheckGold(data.bet) ||
            data.betType == BetType.Crystal && GoldInapp.Instance.CheckCrystal(data.bet))
        {
            BPDebug.LogMessage("DisablePWM OnClickJointPWM SendJointPWM", false);

            // The row is disabled before the message is sent and the room joined, so a second
            // click returns early.
            DisablePWM();

            SendJointPWM();

            ItemManager.maxPlayer = MAX_PLAYER.PVP2;
            PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP2, data.bet, data.betType, new int[] { 100 }, data.roomCode);
            PvPGameFlowHandler.Instance.JoinRoomWithCode(config);
        }
        else
        {
            // Confirming the shortage message opens DialogInapp with 0 for a gold bet and 3
            // otherwise.
            SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(data.betType == BetType.Gold ? LocalizationKey.content_not_enough_gold_join_room : LocalizationKey.content_not_enough_crystal_join_room),
                () =>
                {
                    SingletonPopup<DialogInapp>.Instance.Show(data.betType == BetType.Gold ? 0 : 3, true);
                });
        }
    }

    public void SendJointPWM()
    {
        EventManager.TriggerEvent(EventName.JointPWMEvent);

        // Marks chat as no longer the active scene and stores the offer in ItemManager.pwmData
        // before the message is sent.
        ItemManager.isChatScene = false;

        MessageData content = new MessageData(MessageCmd.JointPWM, data.ToJson());

        ItemManager.pwmData = data;

        if (isPrivateChannel)
        {
            ChatHandler.Instance.SendPrivateMessage(channelInfo, content);
        }
        else
        {
            ChatHandler.Instance.SendPublishMessage(channelInfo, content);
        }

    }

    public void DisablePWM() {
        isWaitingForOpt = false;
        pwmButton.interactable = false;
    }
}
