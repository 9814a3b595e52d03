// Stand-in for Uni Bullet Hell's timer (global UbhTimer), the clock its bullets move by. The
// bullet patterns are not here, so Pause and Resume have no clock to stop.
using UnityEngine;

public class UbhTimer : MonoBehaviour
{
    static UbhTimer instance;

    public static UbhTimer Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<UbhTimer>(true);
            if (instance == null) instance = new GameObject("UbhTimer").AddComponent<UbhTimer>();
            return instance;
        }
    }

    public void Pause() { }

    public void Resume() { }
}
