using UnityEngine;

/// <summary>
/// Codes of the rooms made with a code: the stake followed by four random digits, so a code read
/// back as a number and divided by 10000 gives the stake.
/// </summary>
public class RoomCodeFactory
{
    public static int CoinToRoomCode(int stake)
    {
        return stake * 10000 + Random.Range(1000, 10000);
    }
}
