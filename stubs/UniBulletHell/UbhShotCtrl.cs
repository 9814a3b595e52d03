// Stand-in for Uni Bullet Hell's shot controller (global UbhShotCtrl). The bullet patterns are not
// here: starting the shot routine records that the object is firing, until it is disabled.
using UnityEngine;

public class UbhShotCtrl : MonoBehaviour
{
    public bool shooting { get; private set; }

    public void StartShotRoutine()
    {
        shooting = true;
        Debug.Log(name + ": shot routine started");
    }

    void OnDisable() { shooting = false; }
}
