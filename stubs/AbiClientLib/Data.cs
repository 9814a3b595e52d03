// Stand-in for the maker's client library for the game server (AbiClientLib): the data it
// carries (AbiClientLib.Data).
using System;

namespace AbiClientLib.Data
{
    /// <summary>Numbered from 1, as the ranking screen casts its 1-based tier.</summary>
    public enum PvPBadge { Bronze = 1, Silver, Gold, Platinum, Diamond }

    /// <summary>A player's score record on the PvP leaderboard; id is the leaderboard id.</summary>
    public class PvPRankUser
    {
        public PvPBadge badge;
        public string id;
        public string nickname;
        public int pvpPoint;
        public int stars;
        public string userId;
    }

    /// <summary>A player's profile; k is the Facebook id it is kept under.</summary>
    public class UserProfile
    {
        public string a;
        public int b, c, d, e, f, g, h, pvpPoint;
        public string k;
        public string n;
        public string idCountry;
        public long listCard;
        public int listMiniShip;
        public long listSpaceShip;
        public long timeSpan;
        public int vip;
    }

    /// <summary>The tournament settings and rewards the server sends; the game reads none of them.</summary>
    public class TournamentConfig { }

    public class TournamentReward { }

    [Serializable]
    public class Mini_RentPack
    {
        public string _reference;
        public int index;
    }

    public class LiveOps
    {
        public string referenceShip;
        public string reference;
    }
}
