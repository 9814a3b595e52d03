/*
 * Holds one player's PvP profile and match state, and converts it to and from the Photon Hashtable
 * used for room and player data. CreateData writes each field under a fixed string key, and Parse
 * reads the same keys back, so a table built by CreateData parses again.
 */
using ExitGames.Client.Photon;

public class PvPPlayerData
{
    public string userId;
    public bool isDefeat;
    public float matchTime;
    public WinReason winReason;
    public string name;
    public int pvpPoint;
    public int cp;
    public int winPercent;
    public int ownedShip;
    public int shipSkill;
    public string countryCode;
    public int wave;
    public int life;
    public int waveTime;
    public int vip;

    /// <summary>
    /// Every key except vip is read unconditionally. The value-type fields use unboxing casts,
    /// which accept only the exact boxed type, so for example a double stored under matchTime
    /// throws instead of converting.
    /// </summary>
    public static PvPPlayerData Parse(Hashtable hashtable)
    {
        var data = new PvPPlayerData();
        data.userId = (string)hashtable["userId"];
        data.isDefeat = (bool)hashtable["isDefeat"];
        data.matchTime = (float)hashtable["matchTime"];
        data.winReason = (WinReason)hashtable["winReason"];
        data.name = (string)hashtable["name"];
        data.pvpPoint = (int)hashtable["pvpPoint"];
        data.cp = (int)hashtable["cp"];
        data.winPercent = (int)hashtable["winPercent"];
        data.ownedShip = (int)hashtable["ownedShip"];
        data.shipSkill = (int)hashtable["shipSkill"];
        data.countryCode = (string)hashtable["countryCode"];
        data.wave = (int)hashtable["wave"];
        data.waveTime = (int)hashtable["waveTime"];
        data.life = (int)hashtable["life"];

        // vip is the only optional key, so a table written without it still parses with vip 0,
        // which PvPPlayerProfile treats as having no VIP label.
        if (hashtable.ContainsKey("vip"))
        {
            data.vip = (int)hashtable["vip"];
        }
        else
        {
            data.vip = 0;
        }
        return data;
    }

    /// <summary>
    /// Writes all fifteen fields, vip included, under the keys Parse reads. The enum and float
    /// values are stored boxed as their own types.
    /// </summary>
    public static Hashtable CreateData(PvPPlayerData playerData)
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", playerData.userId);
        hashtable.Add("isDefeat", playerData.isDefeat);
        hashtable.Add("matchTime", playerData.matchTime);
        hashtable.Add("winReason", playerData.winReason);
        hashtable.Add("name", playerData.name);
        hashtable.Add("pvpPoint", playerData.pvpPoint);
        hashtable.Add("cp", playerData.cp);
        hashtable.Add("winPercent", playerData.winPercent);
        hashtable.Add("ownedShip", playerData.ownedShip);
        hashtable.Add("shipSkill", playerData.shipSkill);
        hashtable.Add("countryCode", playerData.countryCode);
        hashtable.Add("wave", playerData.wave);
        hashtable.Add("waveTime", playerData.waveTime);
        hashtable.Add("life", playerData.life);
        hashtable.Add("vip", playerData.vip);
        return hashtable;
    }
}
