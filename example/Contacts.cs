// What a contact brings when the scene has no active object of that tag: the host makes one,
// with the components the game reads from it (registered by area), kept only for the frame of
// the contact.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Contacts
{
    static readonly Dictionary<string, Func<GameObject>> makers = new Dictionary<string, Func<GameObject>>();

    static partial void RegisterGameplay();

    public static GameObject Make(string tag)
    {
        if (makers.Count == 0) RegisterGameplay();
        GameObject g;
        if (makers.TryGetValue(tag, out var make)) g = make();
        else
        {
            g = new GameObject(tag);
            g.AddComponent<BoxCollider2D>();
        }
        g.tag = tag;
        UnityEngine.Object.Destroy(g);
        return g;
    }
}
