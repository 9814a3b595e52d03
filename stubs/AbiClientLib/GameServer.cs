// Stand-in for the maker's game server behind AbiClientLib, kept in this process for the run.
// It holds what was submitted: the score records the game sends with each leaderboard request
// or that any client sends through UpdatePvPLeaderboardBehaviour.UpdateUserData, and the profiles
// another client (a test, a second player) submits below.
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

        /// <summary>Keeps a player's profile under its Facebook id (k).</summary>
        public static void SubmitProfile(UserProfile profile) { profiles[profile.k] = profile; }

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
