// Stand-in for the tournament server: one tournament after another on the run's clock, each open
// for play, then paying its rewards, then waiting for the next one. It keeps the players who
// joined in this run, takes their results and writes each one to the console.
using System.Collections.Generic;
using UnityEngine;

namespace Tournament
{
    public enum TourPhase { OnGoing, OnRewarding, Coming }

    public static class TournamentServer
    {
        public const float PlaySeconds = 600f;
        public const float RewardSeconds = 120f;
        public const float ComingSeconds = 60f;

        static readonly Dictionary<string, string> players = new Dictionary<string, string>();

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

        public static void Join(string id, string name, int league)
        {
            players[id] = name + " (league " + league + ")";
        }

        /// <summary>Takes a joined player's match in the current tournament; false for one who never joined.</summary>
        public static bool Submit(string id, int wave, string time)
        {
            if (id == null || !players.TryGetValue(id, out string player)) return false;
            Debug.Log("Tournament " + Current(out _, out _) + ": " + player + " reached wave " + wave + " in " + time);
            return true;
        }
    }
}
