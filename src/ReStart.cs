/*
 * Five and a half seconds after Start, adds GameLaunch and DestroyThisTimed components to the same
 * GameObject.
 */
using UnityEngine;
using System.Collections;

public class ReStart : MonoBehaviour{

	void Start () {
		StartCoroutine(WaitSec());
	}

	private IEnumerator WaitSec()
	{
		yield return new WaitForSeconds(5.5f);
		gameObject.AddComponent<GameLaunch>();
		gameObject.AddComponent<DestroyThisTimed>();
	}
}
