using System;

/// <summary>Sets the game clock from the time service; with no network time here, that is the machine's clock.</summary>
public class AsynDateTime : TSingleton<AsynDateTime>
{
    public void AsynInternetTime()
    {
        TimeFromToGoogle.Sync(DateTime.UtcNow);
    }
}
