using UnityEngine;

/// <summary>
/// Spins the object around z at speedRoll degrees per second, starting from its rotation when
/// enabled.
/// </summary>
public class RollObject : MonoBehaviour
{
	private bool roll;
	Vector3 tmp;
	Transform mTransform;
	public float speedRoll;
	void Awake()
	{
		mTransform = transform;
	}

	void OnEnable()
	{
		roll = true;
		tmp = transform.localRotation.eulerAngles;
	}
	void Update()
	{
		if (roll)
		{
			tmp.z += Time.deltaTime * speedRoll;
			mTransform.localRotation = Quaternion.Euler(tmp);
		}
	}
}
