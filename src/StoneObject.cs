/*
 * A serializable record for one stone spawn: position, delay, type, hp, drop settings, points and
 * speed, the same values Stone.SetInfo takes.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class StoneObject

{
    public float x { get; set; }
    public float y { get; set; }
    public float delayTime { get; set; }
    public int type { get; set; }
    public float hp { get; set; }
    public bool isDrop { get; set; }
    public int percentDrop { get; set; }
    public int point { get; set; }
    public float speed { get; set; }
    void ToJson()
    {
    }

}
