// The scene builders: what each scene of the game holds, as Unity's scene files would give it:
// root objects with the game's components and the inspector values the jobs read.
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.AddScene("Home", Home);
    }

    static void Home()
    {
    }
}
