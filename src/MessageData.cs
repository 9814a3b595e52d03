/*
 * Carries a chat command with text content, read from and written to JSON by JsonFx; a RaisePWM
 * message carries serialized PWMData as its content.
 */
using JsonFx.Json;

public class MessageData
{
    public MessageCmd cmd;
    public string content;

    public string fbId;

    public MessageData() { }

    public MessageData(MessageCmd cmd, string content)
    {
        this.cmd = cmd;
        this.content = content;
    }

    public static MessageData Parse(string message) {
        return JsonReader.Deserialize<MessageData>(message);
    }

    public string ToMessage() {
        return JsonWriter.Serialize(this);
    }
}
