/*
 * Runs a separate wheel whose only prize is spaceship 8. Spins are counted in "CoutSpinS8" and
 * bought for 3000 gold in AddSpin, while the crystal total in "TotalCrystal" sets the odds.
 * OnMouseUpAsButton spends a spin, decides takeGift and rotates circleSpin. EndRotate then shows
 * the unlock or the failure message through giftSpinObj.
 */
using UnityEngine;
using DG.Tweening;
using Localization;

public class SpinNewSpaceShip : MonoBehaviour {

    public EventClickButton addSpin;
    public EventClickButton chanceCrystal;
    public TextMesh coutSpin;
    public TextMesh coutCrystal;
    public SoundFollow begin;
    public Transform circleSpin;
    Quaternion saveRotation;
    public SoundFollow done;
    Transform mTransform;

    public GameObject obGift;
    int numSpin;
    bool takeGift;
    public UnityEngine.UI.Image percentSpin;
    public GiftSpinController giftSpinObj;
    public TextMesh chanceGift;

    public Transform imgCoutSpin;

    void Awake() {
        mTransform = this.transform;
    }
    void Start() {
        addSpin.OnClickButton += AddSpin;
        chanceCrystal.OnClickButton += ChanceCrystal;
        // The starting rotation is saved once, so every spin can reset to it before adding its
        // turn.
        saveRotation = circleSpin.localRotation;
    }

    void OnEnable() {
        int crystal = PlayerPrefs.GetInt("TotalCrystal", 0);
        numSpin = PlayerPrefs.GetInt("CoutSpinS8", 0);
        coutSpin.text = "x" + numSpin;
        coutCrystal.text = "x" + crystal;
        // Chance shown is crystals / 20 percent, capped at 25, and 0 below 50 as the spin uses it;
        // for example, 300 crystals shows 15%. The bar fills at crystals / 500 with a 0.04 minimum below 20.
        chanceGift.text = "Chance: " + (crystal < 50 ? 0 : (crystal / 20f) > 25 ? 25 : (crystal / 20f)) + "%";
        percentSpin.fillAmount = crystal < 20 ? 0.04f : (crystal / 500f);
        mTransform.DOScale(new Vector3(0.7f, 0.7f, 0), 1f).SetLoops(1000, LoopType.Yoyo).SetEase(Ease.InOutCubic);
    }

    void OnDisable() {
        imgCoutSpin.DOKill(true);
        mTransform.DOKill(true);
    }

    /// <summary>
    /// Unity does not send this while the collider is disabled during a spin.
    /// </summary>
    public void OnMouseUpAsButton() {
        if (numSpin < 1) {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_out_of_turn), null);
            return;
        }
        // Refuses once spaceship 8 is owned, so the prize cannot be won twice.
        if(PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(8),0)==1) {
            DialogConfirm.Instance.Show("You own Pirate King already!", null);
            return;
        }
        // DOKill(true) completes the pulse and scale tweens before the spin starts.
        imgCoutSpin.DOKill(true);
        mTransform.DOKill(true);
        obGift.SetActive(false);
        begin.PlaySound();
        numSpin--;
        PlayerPrefs.SetInt("CoutSpinS8", numSpin);

        int crystal = PlayerPrefs.GetInt("TotalCrystal", 0);
        percentSpin.fillAmount = crystal < 20 ? 0.04f : (crystal / 500f);
        coutSpin.text = "x" + numSpin;
        int angle = UnityEngine.Random.Range(0, 0 + 360);
        // Only angles 0 to 89 can win. Below 50 crystals the angle is forced to 0 with no win.
        // Otherwise the win band runs from 90 - 90 * crystal / 500 up to 89. For example, 300
        // crystals gives 36..89, which is 54 of 360 angles and matches the 15% shown in OnEnable.
        // With 500 or more crystals the whole quarter wins, 25%.
        if (angle >= 0 && angle < 90) {
            if (crystal < 50) {
                angle = 0;
                takeGift = false;
            } else {
                if (angle >= 90 - 90 * (crystal / 500f)) {
                    takeGift = true;
                } else {
                    takeGift = false;
                }
            }
        }
        Debug.Log(takeGift + "------Random Number = " + angle);
        // Hidden and untouchable until EndRotate turns them back on, so a second tap cannot start
        // another tween.
        GetComponent<Collider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
        // The rotation is additive, so resetting first makes the wheel stop at the drawn angle
        // from its saved start, after 4 or 5 backward turns.
        circleSpin.localRotation = saveRotation;
        circleSpin.DORotate(new Vector3(0, 0, angle - 360 * UnityEngine.Random.Range(4, 6)), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuart).OnComplete(EndRotate);
    }

    void TakeSpaceship8() {
        giftSpinObj.gameObject.SetActive(true);
        giftSpinObj.Show(0, "Pirate King unlocked!");
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
    }


    /// <summary>
    /// Costs 3000 gold per spin; the count icon then scales to 1 and back once.
    /// </summary>
    void AddSpin() {
        imgCoutSpin.DOKill(true);
        if (Singleton<GoldInapp>.Instance.CheckGold(3000)) {
            Singleton<GoldInapp>.Instance.UpdateGold(-3000, SpendGold.Spin);
            numSpin++;
            PlayerPrefs.SetInt("CoutSpinS8", numSpin);
            coutSpin.text = "x" + numSpin;
            imgCoutSpin.DOScale(1f, 0.5f).SetLoops(2, LoopType.Yoyo);
        } else {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () => {
                DialogInapp.Instance.Show(0);
            });
        }
    }

    void ChanceCrystal() {

    }

    void SetDefault() {

    }


    public void EndRotate() {
        begin.StopSound();
        done.PlaySound();
        GetComponent<Collider2D>().enabled = true;
        GetComponent<SpriteRenderer>().enabled = true;
        if (takeGift) {
            TakeSpaceship8();
        } else {
            giftSpinObj.gameObject.SetActive(true);
            giftSpinObj.ShowFailed(1, "Good luck next time!");
        }
    }
}
