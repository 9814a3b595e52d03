using UnityEngine;

/// <summary>
/// Start and Update are empty.
/// </summary>
public class ChatData : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
