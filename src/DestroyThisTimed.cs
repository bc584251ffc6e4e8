using UnityEngine;

/// <summary>
/// Destroys its GameObject destroyTime seconds after it starts.
/// </summary>
public class DestroyThisTimed : MonoBehaviour {
	public float destroyTime = 1f;

	void Start()
	{
		Destroy(gameObject, destroyTime);
	}
}
