// The contacts of play: "bull" is a bullet of the player's ship, as its gun fires it now (its
// damage from the ship's gun level, super mode and the damage card).
using UnityEngine;

public static partial class Contacts
{
    static partial void RegisterGameplay()
    {
        makers["bull"] = () => PlayerController.Instance != null ? PlayerController.Instance.Fire().gameObject : new GameObject("bull");
    }
}
