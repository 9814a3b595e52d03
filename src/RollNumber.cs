/*
 * Counts a Text label from begin to end over timeRoll seconds, or shows a stored high score or
 * wave without counting. Roll and SetRoll start a count and Update advances it each frame.
 * UpdateHighScore blinks the children through Fade and Fade2.
 */
using UnityEngine;
using UnityEngine.UI;
public class RollNumber : MonoBehaviour
{
	public int begin;
	private float shown;
	public int end;
	private float speed;
	public bool hightScore;
	public bool highWave;
	public Text mesh;
	private float sec;

	private int fadeCount = 5;
	private bool roll;
	private float timeRoll = 1f;
	private Transform mTransform;
	void Awake()
	{
		mTransform = transform;
	}
	void OnEnable()
	{
		// speed is the whole distance per second: Roll(100, 600) shows 350 after 0.5 s and snaps
		// to 600 once one second has passed.
		speed = end  - begin;
		shown = begin;
		if (hightScore)
		{
			// The high score or wave is shown as it is; roll set to true keeps the counter still.
			roll = true;
			mesh.text = PlayerPrefs.GetInt("HighScore" + GameManager.levelScene, 0) + string.Empty;
		}
		if (highWave)
		{
			roll = true;
			mesh.text = PlayerPrefs.GetInt("HighWave", 1) + string.Empty;
		}
	}
	public void SetRoll()
	{
		sec = 0f;
		roll = false;
		// Restarts from 0 with the speed worked out at the last enable or Roll.
		begin = 0;
		shown = begin;
	}
	void Update()
	{
		if (roll)
			return;
		sec += Time.deltaTime;
		if ((int)shown != end)
		{
			shown += Time.deltaTime * speed;
			if (sec >= timeRoll || shown <= 0)
			{
				shown = end;
				begin = end;
				roll = true;
			}
			mesh.text = (int)shown + string.Empty;
		}
	}
	public void Roll(int start, int finish, float time = 1)
	{
		sec = 0f;
		roll = false;
		begin = start;
		end = finish;
		speed = end  - begin;
		shown = begin;
		timeRoll = time;
	}
	public void UpdateHighScore()
	{
		mesh.text = PlayerPrefs.GetInt("HighScore" + GameManager.levelScene, 0) + string.Empty;
		fadeCount = 5;
		Fade();
	}
	public void UpdateHighWave()
	{

	}
	/// <summary>
	/// Blinks the children off and on every 0.15 s, five times from each UpdateHighScore.
	/// </summary>
	private void Fade()
	{
		for (int i = 0; i < mTransform.childCount; i++)
		{
			mTransform.GetChild(i).gameObject.SetActive(false);
		}
		// Invoke calls by method name, so renaming Fade or Fade2 breaks the blink.
		Invoke("Fade2", 0.15f);
	}
	private void Fade2()
	{
		fadeCount--;
		for (int i = 0; i < mTransform.childCount; i++)
		{
			mTransform.GetChild(i).gameObject.SetActive(true);
		}
		if (fadeCount == 0)
			return;
		Invoke("Fade", 0.15f);
	}
}
