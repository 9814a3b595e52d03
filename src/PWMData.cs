using JsonFx.Json;

public class PWMData
{
    public int bet;
    public BetType betType;
    public int level;
    public int combat;

    public string roomCode;

    public PWMData() { 
    }

    public PWMData(int bet, BetType betType, int level, int combat) {
        this.bet = bet;
        this.betType = betType;
        this.level = level;
        this.combat = combat;

        // Each new challenge gets a room code of its stake (RoomCodeFactory), numeric as the waiting
        // room's invite reads it; it is the room password and matches join or cancel messages.
        this.roomCode = RoomCodeFactory.CoinToRoomCode(bet).ToString();
    }

    public static PWMData Parse(string json) {
        return JsonReader.Deserialize<PWMData>(json);
    }

    public string ToJson() {
        return JsonWriter.Serialize(this);
    }
}
