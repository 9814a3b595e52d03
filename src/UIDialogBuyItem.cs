/*
 * Confirmation popup that shows an item sprite and a gold price, then runs the caller's yes or no
 * action after it closes.
 */
using System;
using System.Collections.Generic;
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

public class UIDialogBuyItem : SingletonPopup<UIDialogBuyItem>
{
    public Text txtGold;
    public Image imgItem;
    public List<Sprite> listSprItem;

    /// <summary>
    /// Replaced on every Show call, so only the latest caller's actions run.
    /// </summary>
    private Action YesAction;
    private Action NoAction;

    /// <summary>
    /// item indexes listSprItem and must be within its range.
    /// </summary>
    public void Show(int item,int gold,Action OnYesAction, Action OnNoAction = null)
    {
        YesAction = OnYesAction;
        NoAction = OnNoAction;
        imgItem.sprite = listSprItem[item];
        imgItem.SetNativeSize();
        txtGold.text = gold.ToString();
        Show();
    }

    public void OnClickNo()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // The action runs only after hiding completes. A null action simply closes the popup.
        Hide(() =>
        {
            if(NoAction!=null)
                NoAction();
        });
    }

    public void OnClickYes()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        Hide(() =>
        {
            if(YesAction!=null)
                YesAction();
        });
    }
}
