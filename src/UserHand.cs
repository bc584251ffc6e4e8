/*
 * Logs the tag of whatever the hand hits through each of Unity's 3D and 2D collision and trigger
 * enter callbacks; Start and Update do nothing.
 */
using UnityEngine;

public class UserHand : MonoBehaviour
{
	public BoxCollider2D userPosColl;

	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}

	void OnCollisionEnter (Collision C) 
	{
		Debug.Log ("Debug Hand Coll 3D" + C.gameObject.tag);
	}

	void OnCollisionEnter2D (Collision2D C) 
	{
		Debug.Log ("Debug Hand Coll 2D" + C.gameObject.tag);
	}

	void OnTriggerEnter (Collider C) 
	{
		Debug.Log ("Debug Hand Tri 3D" + C.gameObject.tag);
	}

	void OnTriggerEnter2D (Collider2D _collider) 
	{
		Debug.Log ("Debug Hand Tri 2D" + _collider.gameObject.tag);
	}
}
