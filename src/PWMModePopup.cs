/*
 * Offers four fixed stakes, 1000, 3000 or 10000 gold or 5 crystal, and reports the one picked to
 * the callback passed to Show. Each click stores the stake and hides the popup, passing Hide an
 * action that calls the callback.
 */
using UnityEngine;
using ABIPlugins;
using System;

public class PWMModePopup : SingletonPopup<PWMModePopup>
{
    private int bet = 0;
    private BetType betType;
    private Action<int, BetType> callback;

    public void Show(Action<int, BetType> callback) {
        this.callback = callback;
        base.Show(null);
    }

    public void OnCLick1000Gold() {
        bet = 1000;
        betType = BetType.Gold;
        CallbackResult();
    }

    private void CallbackResult() {
        Hide(()=> {
            // callback is only set by Show(Action), so that must run before any click.
            callback.Invoke(bet, betType);
        });
    }

    public void OnClick3000Gold() {
        bet = 3000;
        betType = BetType.Gold;
        CallbackResult();
    }

    public void OnClick10KGold() {
        bet = 10000;
        betType = BetType.Gold;
        CallbackResult();
    }

    public void OnClick5Crystal() {
        bet = 5;
        betType = BetType.Crystal;
        CallbackResult();
    }
}
