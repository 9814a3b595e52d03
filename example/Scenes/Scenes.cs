// The scene builders: what each scene of the game holds, as Unity's scene files would give it:
// root objects with the game's components and the inspector values the jobs read. Each area
// registers its scenes in its own file.
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterCampaign();
    static partial void RegisterUpgrade();
    static partial void RegisterEconomy();
    static partial void RegisterChat();
    static partial void RegisterPvp();

    public static void Register()
    {
        Engine.AddScene("Home", Home);
        Engine.AddScene("Vip", BackToHome);
        Engine.AddScene("DailyTask", BackToHome);
        RegisterCampaign();
        RegisterUpgrade();
        RegisterEconomy();
        RegisterChat();
        RegisterPvp();
    }
}
