// Stand-in for Uni Bullet Hell's timer (global UbhTimer), the clock its bullets move by: Pause
// stops it and Resume starts it again.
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

    public bool pausing { get; private set; }

    public void Pause() { pausing = true; }

    public void Resume() { pausing = false; }
}
