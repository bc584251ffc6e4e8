using UnityEngine;

public class DestroyThis : MonoBehaviour {
	/// <summary>
	/// Destroys this component's GameObject after one second.
	/// </summary>
	public void DestoryThisObj()
	{
		Destroy(gameObject, 1f);
	}
}
