using UnityEngine;

/// <summary>
/// One pack entry of the start-pack screen, shown or hidden by StartPackController.
/// </summary>
public class UIElementStartpack : MonoBehaviour
{
}
