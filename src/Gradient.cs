using UnityEngine;

/// <summary>
/// The game's colour-gradient effect on a UI graphic; the tabs switch it with enabled.
/// </summary>
public class Gradient : MonoBehaviour
{
}
