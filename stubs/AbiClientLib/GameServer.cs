// Stand-in for the maker's game server behind AbiClientLib, kept in this process for the run.
// It holds what was submitted: the score records the game sends with each leaderboard request
// or that any client sends through UpdatePvPLeaderboardBehaviour.UpdateUserData, the profiles
// and balancer bands another client (a test, a second player) submits below.
using System.Collections.Generic;
using System.Linq;
using AbiClientLib.Data;

namespace AbiClientLib
{
    public static class GameServer
    {
        const int PageSize = 10;

        internal static readonly Dictionary<string, PvPRankUser> scores = new Dictionary<string, PvPRankUser>();
        internal static readonly Dictionary<string, UserProfile> profiles = new Dictionary<string, UserProfile>();
        internal static readonly Dictionary<int, int[]> balanceBands = new Dictionary<int, int[]>();

        /// <summary>Keeps a player's profile under its Facebook id (k).</summary>
        public static void SubmitProfile(UserProfile profile) { profiles[profile.k] = profile; }

        /// <summary>Sets the balancer's bands for a mode (1: 1vs1, 3: 1vs3): room i takes a combat
        /// power up to maxCp[i].</summary>
        public static void SetBalanceBands(int mode, params int[] maxCp) { balanceBands[mode] = maxCp; }

        /// <summary>The top page of the board, by points: every record, or those of one badge.</summary>
        public static List<PvPRankUser> Top(bool globalTab, PvPBadge badge)
        {
            return Tab(globalTab, badge).OrderByDescending(u => u.pvpPoint).Take(PageSize).ToList();
        }

        internal static IEnumerable<PvPRankUser> Tab(bool globalTab, PvPBadge badge)
        {
            return scores.Values.Where(u => globalTab || u.badge == badge);
        }
    }
}
