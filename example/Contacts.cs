// What a contact brings when the scene has no active object of that tag: the host makes one,
// with the components the game reads from it, kept only for the frame of the contact.
using UnityEngine;

public static class Contacts
{
    public static GameObject Make(string tag)
    {
        var g = new GameObject(tag);
        g.tag = tag;
        g.AddComponent<BoxCollider2D>();
        Object.Destroy(g);
        return g;
    }
}
