// Stand-in for Uni Bullet Hell's shot controller (global UbhShotCtrl). The bullet patterns are not
// here: starting the shot routine writes it to the console.
using UnityEngine;

public class UbhShotCtrl : MonoBehaviour
{
    public void StartShotRoutine()
    {
        Debug.Log(name + ": shot routine started");
    }
}
