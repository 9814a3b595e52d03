/*
 * Tracks three 30-day subscriptions (golden, crystal, legendary) in PlayerPrefs, grants their
 * one-time and daily rewards, and chooses which one to recommend. GetSubscription stores an expiry
 * 30 days ahead and a last-claim time for the subscription, sets its active flag, resets its day
 * counter and grants both its rewards. On Start, InitSubscriptionManager gives each active
 * subscription its daily reward when CheckSubscription allows a claim. Flags are cleared once the
 * day counter passes 30 or the expiry has passed. CheckHasSubscription then sets showSubscription.
 * Times come from TimeFromToGoogle.Now and are stored as DateTime binary strings, and each key
 * must be spelled the same in every method.
 */
using System;
using UnityEngine;

public class SubscriptionManager : Singleton<SubscriptionManager>
{
    /// <summary>
    /// The subscription to recommend, or Nothing when all three are active. It is recomputed on
    /// Start and after each purchase.
    /// </summary>
    public static SubscriptionState showSubscription;
    public void Start()
    {
        InitSubscriptionManager();
        showSubscription = CheckHasSubscription();
    }

    public void InitSubscriptionManager()
    {
        // A day counter above 30 clears the flag without a reward. For example, a counter of 31
        // clears it, while 30 still allows one more claim.
        if (PlayerPrefs.GetInt("TotalDayInGoldSubscription", 0) > 30)
        {
            PlayerPrefs.SetInt("Golden_Subscription", 0);
        }
        else
        {
            // A missing flag reads as 0. Because && stops early, CheckSubscription, which writes
            // the claim time, runs only for active subscriptions.
            if (PlayerPrefs.GetInt("Golden_Subscription") == 1 &&
                CheckSubscription(SubscriptionState.GoldenSubscription))
            {
                GetDailyAwardByGoldenSubscription();
            }
        }

        if (PlayerPrefs.GetInt("TotalDayInCrystalSubscription", 0) > 30)
        {
            PlayerPrefs.SetInt("Crystal_Subcription", 0);
        }
        else
        {
            if (PlayerPrefs.GetInt("Crystal_Subcription") == 1 &&
                CheckSubscription(SubscriptionState.CrystalSubcription))
            {
                GetDailyAwardByCrystalSubscription();
            }
        }

        if (PlayerPrefs.GetInt("TotalDayInLegendarySubscription", 0) > 30)
        {
            PlayerPrefs.SetInt("Legendary_Subscription", 0);
        }
        else
        {
            if (PlayerPrefs.GetInt("Legendary_Subscription") == 1 &&
                CheckSubscription(SubscriptionState.LegendarySubscription))
            {
                GetDailyAwardLegendarySubscription();
            }
        }
    }

    /// <summary>
    /// Allows at most one claim per calendar date per subscription. A missing key defaults to now,
    /// so a subscription never bought has a claim date of today and returns false. If the claim is
    /// from an earlier date and the expiry is still ahead, the claim time is set to now and the
    /// method returns true. If the expiry has passed, or the claim time is not before now, the flag
    /// is cleared.
    /// </summary>
    public bool CheckSubscription(SubscriptionState _sunscription)
    {
        DateTime timeclose = ReadTimestamp(_sunscription.ToString(), Singleton<TimeFromToGoogle>.Instance.Now());
        DateTime timeGet = ReadTimestamp("TimeGet" + _sunscription.ToString(), Singleton<TimeFromToGoogle>.Instance.Now());
        if (timeGet.Date == Singleton<TimeFromToGoogle>.Instance.Now().Date)
        {
            return false;
        }
        // A stored claim time on another date but not earlier than now falls through to the else
        // branch below and clears the flag.
        if ((Singleton<TimeFromToGoogle>.Instance.Now() - timeGet).TotalMinutes > 0)
        {
            if ((timeclose - Singleton<TimeFromToGoogle>.Instance.Now()).TotalMinutes > 0)
            {
                WriteTimestamp("TimeGet" + _sunscription.ToString(), Singleton<TimeFromToGoogle>.Instance.Now());
                return true;
            }
            else
            {
                if (_sunscription == SubscriptionState.GoldenSubscription)
                {
                    print("Out Of date Gold================");
                    PlayerPrefs.SetInt("Golden_Subscription", 0);
                }
                else if (_sunscription == SubscriptionState.CrystalSubcription)
                {
                    print("Out Of date Crystal================");
                    PlayerPrefs.SetInt("Crystal_Subcription", 0);
                }
                else if (_sunscription == SubscriptionState.LegendarySubscription)
                {
                    print("Out Of date Legendary================");
                    PlayerPrefs.SetInt("Legendary_Subscription", 0);
                }
                return false;
            }
        }
        else
        {
            if (_sunscription == SubscriptionState.GoldenSubscription)
            {
                print("Out Of date Gold================");
                PlayerPrefs.SetInt("Golden_Subscription", 0);
            }
            else if (_sunscription == SubscriptionState.CrystalSubcription)
            {
                print("Out Of date Crystal================");
                PlayerPrefs.SetInt("Crystal_Subcription", 0);
            }
            else if (_sunscription == SubscriptionState.LegendarySubscription)
            {
                print("Out Of date Legendary================");
                PlayerPrefs.SetInt("Legendary_Subscription", 0);
            }
            return false;
        }
    }
    public void GetSubscription(SubscriptionState _sunscription)
    {
        // For example, a purchase now expires at now plus 30 days. Because the claim time is also
        // now, CheckSubscription returns false for the rest of today and no second daily reward is
        // granted that day.
        DateTime timeclose = Singleton<TimeFromToGoogle>.Instance.Now().AddDays(30);
        DateTime timeGet = Singleton<TimeFromToGoogle>.Instance.Now();
        WriteTimestamp(_sunscription.ToString(), timeclose);
        Debug.Log("timeclose" + ReadTimestamp(_sunscription.ToString(), Singleton<TimeFromToGoogle>.Instance.Now()));
        WriteTimestamp("TimeGet" + _sunscription.ToString(), timeGet);
        if (_sunscription == SubscriptionState.GoldenSubscription)
        {
            PlayerPrefs.SetInt("Golden_Subscription", 1);
            PlayerPrefs.SetInt("TotalDayInGoldSubscription", 0);

            GetAwardByGoldenSubscriptionOneTime();
            GetDailyAwardByGoldenSubscription();
        }
        else if (_sunscription == SubscriptionState.CrystalSubcription)
        {
            PlayerPrefs.SetInt("Crystal_Subcription", 1);
            PlayerPrefs.SetInt("TotalDayInCrystalSubscription", 0);

            GetAwardByCrystalSubscriptionOneTime();
            GetDailyAwardByCrystalSubscription();
        }
        else if (_sunscription == SubscriptionState.LegendarySubscription)
        {
            PlayerPrefs.SetInt("Legendary_Subscription", 1);
            PlayerPrefs.SetInt("TotalDayInLegendarySubscription", 0);

            GetAwardByLegendarySubscriptionOneTime();
            GetDailyAwardLegendarySubscription();
        }
        // The recommendation is recomputed so it reflects the subscription just bought.
        showSubscription = CheckHasSubscription();
    }
    public void GetAwardByGoldenSubscriptionOneTime()
    {
        // Adds 6000 gold, then passes parallel arrays of item indices and amounts to
        // UIRewardAll.ShowItem.
        Singleton<GoldInapp>.Instance.UpdateGold(6000, CollectGold.Subscription);
        int[] itemIndex = new int[] { 1, 3, 4 };
        int[] amount = new int[] { 7000, 1, 1 };
        UIRewardAll.instance.ShowItem(itemIndex, amount, false);
    }
    /// <summary>
    /// Counts the active flags, from 0 to 3. Expiry dates are not checked here.
    /// </summary>
    public int CountSubscription()
    {
        int count = 0;
        if (PlayerPrefs.GetInt("Golden_Subscription") == 1)
        {
            count++;
        }
        if (PlayerPrefs.GetInt("Crystal_Subcription") == 1)
        {
            count++;
        }
        if (PlayerPrefs.GetInt("Legendary_Subscription") == 1)
        {
            count++;
        }
        return count;
    }
    public void GetDailyAwardByGoldenSubscription()
    {
        // The counter goes up before the reward is granted. Purchase day counts as 1, and
        // InitSubscriptionManager compares the counter with 30.
        PlayerPrefs.SetInt("TotalDayInGoldSubscription", PlayerPrefs.GetInt("TotalDayInGoldSubscription", 0) + 1);

        Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.Subscription);
        ItemManager.numPower++;
        Singleton<ItemManager>.Instance.UpdateNumPower(false);
        ItemManager.numSuper++;
        Singleton<ItemManager>.Instance.UpdateNumSuper(false);
    }
    public void GetAwardByCrystalSubscriptionOneTime()
    {
        Singleton<GoldInapp>.Instance.UpdateCrystal(25, CollectCrystal.Subscription);
        int[] itemIndex = new int[] { 2, 7, 5 };
        int[] amount = new int[] { 30, 1, 1 };
        UIRewardAll.instance.ShowItem(itemIndex, amount, false);
    }
    public void GetDailyAwardByCrystalSubscription()
    {
        PlayerPrefs.SetInt("TotalDayInCrystalSubscription", PlayerPrefs.GetInt("TotalDayInCrystalSubscription", 0) + 1);

        Singleton<GoldInapp>.Instance.UpdateCrystal(5, CollectCrystal.Subscription);
        ItemManager.numBoom++;
        Singleton<ItemManager>.Instance.UpdateNumBoom(false);
        ItemManager.numShield++;
        Singleton<ItemManager>.Instance.UpdateNumShield(false);
    }

    public void GetAwardByLegendarySubscriptionOneTime()
    {
        Singleton<ItemManager>.Instance.AddEpicChest(10);
        int[] itemIndex = new int[] { 25, 24, 6 };
        int[] amount = new int[] { 11, 1, 1 };
        UIRewardAll.instance.ShowItem(itemIndex, amount, false);
    }
    public void GetDailyAwardLegendarySubscription()
    {
        PlayerPrefs.SetInt("TotalDayInLegendarySubscription", PlayerPrefs.GetInt("TotalDayInLegendarySubscription", 0) + 1);

        Singleton<ItemManager>.Instance.AddEpicChest(1);
        Singleton<ItemManager>.Instance.AddNormalChest(1);
        ItemManager.numLife++;
        Singleton<ItemManager>.Instance.UpdateNumLife(false);
    }

    /// <summary>
    /// Moves the recommended index through 1, 2, 3 and back to 1 once each time the date moves
    /// forward; the code pairs 1, 2 and 3 with golden, crystal and legendary. Only lastDay is
    /// written here; CheckHasSubscription saves the advanced index to DayShowSub.
    /// </summary>
    SubscriptionState ShowRecommentSub()
    {
        int countRecomment = PlayerPrefs.GetInt("DayShowSub", 0);
        // First run: stores 1 and the current time, and recommends golden.
        if (countRecomment == 0)
        {
            DateTime timeOpenFirst = Singleton<TimeFromToGoogle>.Instance.Now();
            PlayerPrefs.SetInt("DayShowSub", countRecomment + 1);
            WriteTimestamp("lastDay", timeOpenFirst);
            return SubscriptionState.GoldenSubscription;
        }

        DateTime timenow = Singleton<TimeFromToGoogle>.Instance.Now();
        DateTime lastDay = ReadTimestamp("lastDay", Singleton<TimeFromToGoogle>.Instance.Now());
        // Year, month and day are compared in order. For example, lastDay 31 Jan and now 1 Feb
        // advances through the month check.
        if (timenow.Year > lastDay.Year)
        {
            // 3 wraps around to 1, and any other value goes up by one.
            if (countRecomment == 3)
            {
                countRecomment = 1;
            }
            else
            {
                countRecomment += 1;
            }
            WriteTimestamp("lastDay", timenow);
            return (SubscriptionState)countRecomment;
        }
        else if (timenow.Month > lastDay.Month)
        {
            if (countRecomment == 3)
            {
                countRecomment = 1;
            }
            else
            {
                countRecomment += 1;
            }
            WriteTimestamp("lastDay", timenow);
            return (SubscriptionState)countRecomment;
        }
        else if (timenow.Day > lastDay.Day)
        {
            if (countRecomment == 3)
            {
                countRecomment = 1;
            }
            else
            {
                countRecomment += 1;
            }
            WriteTimestamp("lastDay", timenow);
            return (SubscriptionState)countRecomment;
        }

        // On the same day, the stored index is returned unchanged.
        return (SubscriptionState)countRecomment;
    }

    /// <summary>
    /// Starting from the rotated index, skips any subscription that is already active, in rotation
    /// order. The first inactive one is saved to DayShowSub and returned, or Nothing if all three
    /// are active. For example, index 2 with crystal active and legendary inactive saves and
    /// returns 3.
    /// </summary>
    SubscriptionState CheckHasSubscription()
    {
        int numberRecomment = (int)ShowRecommentSub();
        if (numberRecomment == 1)
        {
            if (PlayerPrefs.GetInt("Golden_Subscription", 0) == 1)
            {
                numberRecomment = 2;
                if (PlayerPrefs.GetInt("Crystal_Subcription", 0) == 1)
                {
                    numberRecomment = 3;
                    if (PlayerPrefs.GetInt("Legendary_Subscription", 0) == 1)
                    {
                        // When Nothing is returned, DayShowSub is left as it was.
                        return SubscriptionState.Nothing;
                    }
                    PlayerPrefs.SetInt("DayShowSub", numberRecomment);
                    return (SubscriptionState)numberRecomment;
                }
                PlayerPrefs.SetInt("DayShowSub", numberRecomment);
                return (SubscriptionState)numberRecomment;
            }
            PlayerPrefs.SetInt("DayShowSub", numberRecomment);
            return (SubscriptionState)numberRecomment;
        }
        else if (numberRecomment == 2)
        {
            if (PlayerPrefs.GetInt("Crystal_Subcription", 0) == 1)
            {
                numberRecomment = 3;
                if (PlayerPrefs.GetInt("Legendary_Subscription", 0) == 1)
                {
                    numberRecomment = 1;
                    if (PlayerPrefs.GetInt("Golden_Subscription", 0) == 1)
                    {
                        return SubscriptionState.Nothing;
                    }
                    PlayerPrefs.SetInt("DayShowSub", numberRecomment);
                    return (SubscriptionState)numberRecomment;
                }
                PlayerPrefs.SetInt("DayShowSub", numberRecomment);
                return (SubscriptionState)numberRecomment;
            }
            PlayerPrefs.SetInt("DayShowSub", numberRecomment);
            return (SubscriptionState)numberRecomment;
        }
        else if (numberRecomment == 3)
        {
            if (PlayerPrefs.GetInt("Legendary_Subscription", 0) == 1)
            {
                numberRecomment = 1;
                if (PlayerPrefs.GetInt("Golden_Subscription", 0) == 1)
                {
                    numberRecomment = 2;
                    if (PlayerPrefs.GetInt("Crystal_Subcription", 0) == 1)
                    {
                        return SubscriptionState.Nothing;
                    }
                    PlayerPrefs.SetInt("DayShowSub", numberRecomment);
                    return (SubscriptionState)numberRecomment;
                }
                PlayerPrefs.SetInt("DayShowSub", numberRecomment);
                return (SubscriptionState)numberRecomment;
            }
            PlayerPrefs.SetInt("DayShowSub", numberRecomment);
            return (SubscriptionState)numberRecomment;
        }
        // Any index other than 1, 2 or 3 gives no recommendation.
        return SubscriptionState.Nothing;
    }


    /// <summary>
    /// A missing or empty key reads as "0" and returns defaultValue. Otherwise the stored long is
    /// turned back into a DateTime. Convert.ToInt64 throws if the stored text is not a number.
    /// </summary>
    public DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        string v = PlayerPrefs.GetString(key, "0");
        if (string.IsNullOrEmpty(v))
        {
            v = "0";
        }
        long lt = Convert.ToInt64(v);
        if (lt == 0)
        {
            return defaultValue;
        }
        return DateTime.FromBinary(lt);
    }
    /// <summary>
    /// ToBinary also encodes the DateTime kind, which FromBinary in ReadTimestamp restores.
    /// </summary>
    void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
}
