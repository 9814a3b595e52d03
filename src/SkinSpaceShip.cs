using System;
using UnityEngine;

/// <summary>A ship's looks: its default sprite and its three skins.</summary>
[Serializable]
public class SkinSpaceShip
{
    public Sprite defaultSkin;
    public Sprite Skin1;
    public Sprite Skin2;
    public Sprite Skin3;
}
