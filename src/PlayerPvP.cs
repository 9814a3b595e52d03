/*
 * Holds one room player's PvP progress: status, wave, time in wave, and current ship and skill.
 * The values come from the networking player's custom properties. SetDataBegin sets start-of-match
 * defaults, and ParsePlayerData refreshes the numbers later.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class PlayerPvP 
{
    public string id;
    private Status status;
    private int wave;
    private int timeInwave;
    private int nowSpaceship;
    private int nowSpaceshipSkill;
    private string name;

    public PlayerPvP(string id)
    {
        this.id = id;
    }
    public PlayerPvP()
    {
    }
    public string Name
    {
        get
        {
            // Reading the name cuts the stored field itself to its first 11 characters, so every
            // later read returns the shortened value.
            if (name.Length > 11)
            {
                name = name.Substring(0, 11);
            }
            return name;
        }
        set
        {
            name = value;
        }
    }

    public Status Status
    {
        get
        {
            return status;
        }

        set
        {
            status = value;
        }
    }

    public int Wave
    {
        get
        {
            return wave;
        }

        set
        {
            wave = value;
        }
    }

    public int TimeInwave
    {
        get
        {
            return timeInwave;
        }

        set
        {
            timeInwave = value;
        }
    }

    public int NowSpaceship
    {
        get
        {
            return nowSpaceship;
        }

        set
        {
            nowSpaceship = value;
        }
    }

    public int NowSpaceshipSkill
    {
        get
        {
            return nowSpaceshipSkill;
        }

        set
        {
            nowSpaceshipSkill = value;
        }
    }

    public void ParsePlayerData(PhotonPlayer[] listPlayers)
    {
        // Only the entry whose UserId equals id is read. If none matches, the fields stay
        // unchanged; if several match, the last one wins.
        foreach (PhotonPlayer player in listPlayers)
        {

            if (id == player.UserId)
            {
                // Each value is converted with ToString and then int.Parse, so the property can be
                // of any type whose text is an integer. Status is cast directly and must hold a
                // Status value.
                wave = int.Parse(player.CustomProperties["Wave"].ToString());
                timeInwave = int.Parse(player.CustomProperties["TimeInWave"].ToString());
                nowSpaceship = int.Parse(player.CustomProperties["NowSpaceship"].ToString());
                nowSpaceshipSkill = int.Parse(player.CustomProperties["NowSpaceshipSkill"].ToString());
                status = (Status)player.CustomProperties["Status"];
            }
        }
    }

    public void SetDataBegin(PhotonPlayer player)
    {
        id = player.UserId;
        // Name and status come from the player, while progress resets to wave 0 on ship 1 with
        // skill 0.
        status = (Status)player.CustomProperties["Status"];
        name = player.NickName;
        wave = 0;
        timeInwave = 0;
        nowSpaceship = 1;
        nowSpaceshipSkill = 0;
    }

}
