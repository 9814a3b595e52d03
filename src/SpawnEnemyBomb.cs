using UnityEngine;

/// <summary>
/// The bomb rain of the special skin missions (placed in the LevelSpecial prefab): while the game
/// is playing it drops a copy of bomb (an inactive enemy with EnemySpecial's self-destruct,
/// enemyOld so it is destroyed, not pooled) at a random x every delay seconds, until StopAction.
/// </summary>
public class SpawnEnemyBomb : MonoBehaviour
{
    public static SpawnEnemyBomb instance;
    public GameObject bomb;
    public float delay = 3f;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        InvokeRepeating("Spawn", delay, delay);
    }

    void Spawn()
    {
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        Vector3 pos = new Vector3(Random.Range(-2.5f, 2.5f), transform.position.y, 0f);
        Instantiate(bomb, pos, Quaternion.identity).SetActive(true);
    }

    public void StopAction()
    {
        CancelInvoke("Spawn");
    }
}
