/*
 * Spins the object about its local z axis at speedRoll degrees per second, starting from whatever
 * rotation it has when enabled.
 */
using UnityEngine;

public class RollObject : MonoBehaviour
{
	private bool roll;
	Vector3 angles;
	Transform mTransform;
	public float speedRoll;
	void Awake()
	{
		mTransform = transform;
	}

	void OnEnable()
	{
		roll = true;
		angles = transform.localRotation.eulerAngles;
	}
	void Update()
	{
		if (roll)
		{
			angles.z += Time.deltaTime * speedRoll;
			mTransform.localRotation = Quaternion.Euler(angles);
		}
	}
}
