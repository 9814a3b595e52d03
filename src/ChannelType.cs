/// <summary>A chat channel for everyone, or a private one with one player.</summary>
public enum ChannelType
{
    World,
    Individual
}
