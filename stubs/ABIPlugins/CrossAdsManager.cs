// Stand-in for the maker's cross-promotion ads (ABIPlugins.CrossAdsManager) and the remote config
// that comes with them. No cross ad is ever available here, so the floating ad is never shown.
// Config holds values chosen for this build (the download never comes here); a host may set another.
using System;

namespace ABIPlugins
{
    [Serializable]
    public class CrossAdsConfig
    {
        /// <summary>Ascending combat-power bounds of the PvP leagues, chosen for this build.</summary>
        public float[] combatPowerPvPRanges = { 20000f, 50000f, 100000f, 150000f, 200000f };
        public int bonusShipLimitMax = 3;
    }

    public class CrossAdsManager : Singleton<CrossAdsManager>
    {
        public CrossAdsConfig Config = new CrossAdsConfig();

        public void ShowFloatAds() { UnityEngine.Debug.Log("CrossAds: no cross ad available to show"); }

        /// <summary>Nothing is ever shown, so there is nothing to take down.</summary>
        public void HideFloatAds() { }
    }
}

// The game also names it through TordeFen (the same library under its other name).
namespace TordeFen
{
    public class CrossAdsManager : ABIPlugins.CrossAdsManager { }
}
