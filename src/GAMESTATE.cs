using System.Linq;
using UnityEngine;

/// <summary>
/// The state shared between screens, the ids of the sounds and music (the names SoundManager
/// plays) and the player's own profile.
/// </summary>
public static class GAMESTATE
{
    public const string SOUND_CLICK = "SoundClick";
    public const string SOUND_COIN = "SoundCoin";
    public const string SOUND_SPIN = "SoundSpin";
    public const string SOUND_DAILYTASK_SUCCESS = "SoundDailyTaskSuccess";
    public const string SOUND_ENEMY_DIE = "SoundEnemyDie";
    public const string SOUND_STONE_EXPLOSE = "SoundStoneExplose";
    public const string SOUND_MINI_FLY = "SoundMiniFly";
    public const string SOUND_MINI_1_2 = "SoundMini12";
    public const string SOUND_MINI_3 = "SoundMini3";
    public const string SOUND_MINI_4 = "SoundMini4";
    public const string SOUND_MINI_5 = "SoundMini5";
    public const string MUSIC_MENU1 = "MusicMenu1";
    public const string MUSIC_MENU2 = "MusicMenu2";
    public const string MUSIC_VICTORY2 = "MusicVictory2";
    public const string MUSIC_DEFEAT = "MusicDefeat";

    /// <summary>PlayerPrefs key: an endless run was started with ship 10.</summary>
    public const string STATE_GUN10_ENDLESS = "StateGun10Endless";

    /// <summary>Help pages, one a campaign level; no page address is known here, so each is blank.</summary>
    public static string[] Url = Enumerable.Repeat("about:blank", SyncDataUtil.MAX_LEVEL).ToArray();

    /// <summary>The Facebook id of the player logged in, empty while nobody is.</summary>
    public static string user_id = string.Empty;

    /// <summary>The running event; its progress keys end with this name ("Level" + nameEvent, "coin" + nameEvent).</summary>
    public static string nameEvent = "Event";

    /// <summary>The event leaderboard rows, best first.</summary>
    public static EventGame[] EV = new EventGame[0];

    /// <summary>How often each ship (1-10 at index 0-9) has dropped as a bonus this match.</summary>
    public static int[] turnDropSpaceShip = new int[10];

    public static bool isBossWorld;
    public static BossWorldInfo bossWorld = new BossWorldInfo();
    public static bool isBestSale;
    public static BestSaleInfo dataBestSale = new BestSaleInfo();
    public static bool isPushNotification = true;
    public static int _has_rentpack;
    public static int hasLiveOps;
    public static int lastLoseLevel;

    public static string name
    {
        get { return PlayerPrefs.GetString("NameUser", "NoName"); }
    }

    /// <summary>The player's own profile, from the saved progress.</summary>
    public static User Us
    {
        get
        {
            User user = new User();
            user.a = user_id;
            user.k = user_id;
            user.n = name;
            user.b = PlayerPrefs.GetInt("HighWave", 0);
            user.c = PlayerPrefs.GetInt("Level", 0);
            for (int level = 1; level <= user.c; level++)
                user.d += PlayerPrefs.GetInt("PassCampaign" + level, 0);
            user.e = PlayerPrefs.GetInt("CombatPower", 0);
            user.vip = PlayerPrefs.GetInt("Vip", 0);
            user.pvpPoint = PlayerPrefs.GetInt("RankPoint", 0);
            int best = 3;
            for (int ship = 1; ship <= 10; ship++)
            {
                bool owned = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(ship), 0) == 1;
                if (owned && ship > best) best = ship;
                user.listSpaceShip = user.listSpaceShip * 10 + (owned ? 1 + PlayerPrefs.GetInt("SkinActive" + ship, 0) : 0);
            }
            user.h = best - 1;
            user.f = PlayerPrefs.GetInt("LimitPower" + best, 0);
            user.g = PlayerPrefs.GetInt("PowerUpShip" + best, 0);
            for (int drone = 1; drone <= 5; drone++)
                user.listMiniShip = user.listMiniShip * 10 + PlayerPrefs.GetInt("MiniShip" + drone, 0);
            foreach (string card in CombatPowerManager.Cards)
                user.listCard = user.listCard * 10 + PlayerPrefs.GetInt(card, 0);
            user.listCard *= 10;
            return user;
        }
    }

    public class BossWorldInfo
    {
        public int id;
        public float currHp;
        public float startHp;
    }

    public class BestSaleInfo
    {
        /// <summary>The first best-sale pack (1-5) to offer.</summary>
        public int type = 1;
    }
}
