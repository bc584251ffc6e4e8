using UnityEngine;

public class DestroyThis : MonoBehaviour {
	/// <summary>
	/// Destroy(this) removes only this component after one second, not its GameObject.
	/// </summary>
	public void DestoryThisObj()
	{
		Destroy(this, 1f);
	}
}
