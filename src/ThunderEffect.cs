using UnityEngine;

/// <summary>
/// A drone's lightning bolt: the line from the drone to its target, redrawn as both move.
/// </summary>
public class ThunderEffect : MonoBehaviour
{
    public void Setup(Vector3 from, Vector3 to)
    {
        LineRenderer line = GetComponent<LineRenderer>();
        line.positionCount = 2;
        line.SetPosition(0, from);
        line.SetPosition(1, to);
    }
}
