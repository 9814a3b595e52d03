using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The run's score (endless, event and tournament kills), shown in txtScore.
/// </summary>
public class Score : MonoBehaviour
{
    public static Score Instance;
    public Text txtScore;
    public int score;

    void Awake()
    {
        Instance = this;
    }

    public void AddPoint(int point)
    {
        score += point;
        txtScore.text = score.ToString();
    }
}
