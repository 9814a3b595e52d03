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

        // Each new challenge gets a random 5-character code that is used as the room password and
        // to match join or cancel messages.
        this.roomCode = StringUtils.RandomString(5);
    }

    public static PWMData Parse(string json) {
        return JsonReader.Deserialize<PWMData>(json);
    }

    public string ToJson() {
        return JsonWriter.Serialize(this);
    }
}
