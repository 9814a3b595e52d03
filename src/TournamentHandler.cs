using System;
using Tournament;
using UnityEngine;

/// <summary>
/// The game's client of the tournament server. Init joins the player and follows the
/// tournament's phases: each is announced by OnTournamentStateChange and counted down once a
/// second by its tick event (to the reward time while on going, to the end while rewarding, to
/// the next start while coming); the end of play fires OnTournamentEvent(StartReward).
/// SendUserMatchInfo submits a finished match; checkUpdate tells the game it was handled.
/// </summary>
public class TournamentHandler
{
    public event Action<EventFireState> OnTournamentEvent;
    public event Action<EventState, UITourInfo> OnTournamentStateChange;
    public event Action<string> onRewardTimeTickEvent;
    public event Action<string> onEndTimeTickEvent;
    public event Action<string> onStartTimeTickEvent;
    public bool checkUpdate;

    string userId;
    CountDownClock clock;

    public void Init(string id, string fbId, string name, LeagueType league)
    {
        userId = id;
        TournamentServer.Join(id, name, (int)league);
        if (clock != null)
        {
            clock.StopCountdown();
        }
        FollowPhase();
    }

    void FollowPhase()
    {
        TourPhase phase;
        float secondsLeft;
        UITourInfo info = new UITourInfo();
        info.tour = TournamentServer.Current(out phase, out secondsLeft);
        EventState state = phase == TourPhase.OnGoing ? EventState.OnGoing
            : phase == TourPhase.OnRewarding ? EventState.OnRewarding : EventState.Coming;
        if (OnTournamentStateChange != null)
        {
            OnTournamentStateChange(state, info);
        }
        clock = CountDownClock.CreateClockInstance(true);
        clock.StartCountdown(0, 0, Mathf.CeilToInt(secondsLeft), time => Tick(state, time), () =>
        {
            if (state == EventState.OnGoing && OnTournamentEvent != null)
            {
                OnTournamentEvent(EventFireState.StartReward);
            }
            FollowPhase();
        });
    }

    void Tick(EventState state, string time)
    {
        Action<string> tick = state == EventState.OnGoing ? onRewardTimeTickEvent
            : state == EventState.OnRewarding ? onEndTimeTickEvent : onStartTimeTickEvent;
        if (tick != null)
        {
            tick(time);
        }
    }

    public void SendUserMatchInfo(int wave, string time, Action onSent)
    {
        if (TournamentServer.Submit(userId, wave, time) && onSent != null)
        {
            onSent();
        }
    }
}
