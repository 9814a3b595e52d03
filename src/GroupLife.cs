using UnityEngine;

/// <summary>
/// The lives left in an endless or tournament run: the first life icons are shown, one a life.
/// </summary>
public class GroupLife : MonoBehaviour
{
    public GameObject[] lifes;

    public void UpdateLife(int life)
    {
        for (int i = 0; i < lifes.Length; i++)
        {
            lifes[i].SetActive(i < life);
        }
    }
}
