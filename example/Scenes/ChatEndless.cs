// "EndLessChose" as far as the chat needs it (the multiplayer menu, UIMultiplayer, whose
// btnChatWorld connects the chat and opens "ChatScene"); the PvP scenes give it the rest.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void ChatEndLessChose()
    {
        Engine.AddScene("EndLessChose", () => Add<UIMultiplayer>("UIMultiplayer", Obj("Canvas").transform));
    }
}
