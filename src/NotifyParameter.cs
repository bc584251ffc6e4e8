/*
 * Fields-only ScriptableObject pairing an index and an AnimationState with an untyped object.
 */
using UnityEngine;

public class NotifyParameter : ScriptableObject
{
	public int idx;

	public AnimationState AnimName;

	public object obj;
}
