/*
 * Start shows a random flag from indices 0 to 30, because Random.Range with ints excludes 31. flag
 * needs at least 31 entries.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WorldCupFlag : MonoBehaviour
{
	public Sprite[] flag;

	public SpriteRenderer spriteFlag;

	private void Start()
	{
		int flagIndex = UnityEngine.Random.Range(0, 31);
		spriteFlag.sprite = flag[flagIndex];
	}
}
