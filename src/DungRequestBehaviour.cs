using UnityEngine;

/// <summary>
/// Boss-world requests to the game server. The server stand-in keeps no boss world, so a
/// request is written to the console as it is sent.
/// </summary>
public class DungRequestBehaviour
{
    public static readonly DungRequestBehaviour mJoinBossWorld = new DungRequestBehaviour();

    public void RequestJoinBossWorld(bool leave, int id)
    {
        Debug.Log((leave ? "Leave boss world " : "Join boss world ") + id);
    }
}
