// Stand-in for the tournament server: one tournament after another on the run's clock, each open
// for play, then paying its rewards, then waiting for the next one. It keeps the players who
// joined in this run and each one's best result per tournament, and answers from them.
using System.Collections.Generic;
using UnityEngine;

namespace Tournament
{
    public enum TourPhase { OnGoing, OnRewarding, Coming }

    public class TourEntry
    {
        public string id;
        public string fbId;
        public string name;
        public int league;
        public int wave;
        public string time;
    }

    public static class TournamentServer
    {
        public const float PlaySeconds = 600f;
        public const float RewardSeconds = 120f;
        public const float ComingSeconds = 60f;

        static readonly Dictionary<string, TourEntry> players = new Dictionary<string, TourEntry>();
        static readonly Dictionary<int, Dictionary<string, TourEntry>> results = new Dictionary<int, Dictionary<string, TourEntry>>();

        /// <summary>The current tournament's number, its phase and the seconds that phase has left.</summary>
        public static int Current(out TourPhase phase, out float secondsLeft)
        {
            float cycle = PlaySeconds + RewardSeconds + ComingSeconds;
            float now = Time.realtimeSinceStartup;
            int tour = (int)(now / cycle);
            float at = now - tour * cycle;
            if (at < PlaySeconds)
            {
                phase = TourPhase.OnGoing;
                secondsLeft = PlaySeconds - at;
            }
            else if (at < PlaySeconds + RewardSeconds)
            {
                phase = TourPhase.OnRewarding;
                secondsLeft = PlaySeconds + RewardSeconds - at;
            }
            else
            {
                phase = TourPhase.Coming;
                secondsLeft = cycle - at;
            }
            return tour;
        }

        public static void Join(string id, string fbId, string name, int league)
        {
            players[id] = new TourEntry { id = id, fbId = fbId, name = name, league = league };
        }

        /// <summary>Records a joined player's match in the current tournament, keeping the best wave; false for one who never joined.</summary>
        public static bool Submit(string id, int wave, string time)
        {
            if (id == null || !players.TryGetValue(id, out TourEntry player)) return false;
            int tour = Current(out _, out _);
            if (!results.TryGetValue(tour, out var entries)) results[tour] = entries = new Dictionary<string, TourEntry>();
            if (!entries.TryGetValue(id, out TourEntry best) || best.wave < wave)
                entries[id] = new TourEntry { id = id, fbId = player.fbId, name = player.name, league = player.league, wave = wave, time = time };
            return true;
        }
    }
}
