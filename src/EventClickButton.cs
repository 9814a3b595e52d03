/*
 * Hovering a collider-based object grows it by 10%. Leaving it or clicking it restores the scale
 * saved in Start, and a click raises OnClickButton when it has subscribers.
 */
using UnityEngine;

public class EventClickButton : MonoBehaviour
{
	public delegate void ClickButton();

	private Vector3 saveScale;

	public SoundFollow sound;

	public string methodName;

	public bool dontScale;

	private Transform mTransform;

	public event ClickButton OnClickButton;

	private void Awake()
	{
		mTransform = base.transform;
	}

	private void Start()
	{
		saveScale = base.transform.localScale;
	}

	public void OnMouseEnter()
	{
		if (!dontScale)
		{
			// The current scale is multiplied, so a second enter without an exit compounds the
			// growth.
			mTransform.localScale *= 1.1f;
		}
	}

	public void OnMouseExit()
	{
		mTransform.localScale = saveScale;
	}

	public void OnMouseUpAsButton()
	{
		mTransform.localScale = saveScale;
		if (this.OnClickButton != null)
		{
			this.OnClickButton();
		}
	}
}
