// Stand-in for the maker's client library for the game server (AbiClientLib): the answers
// the server sends (AbiClientLib.Message.Impl).
using AbiClientLib.Data;

namespace AbiClientLib.Message.Impl
{
    public class PvPUserScore
    {
        public string userId;
        public string nickname;
        public int pvpPoint;
        public int stars;
    }

    public class GetUserScoreResponse
    {
        public UserProfile user;
    }
}
