/*
 * Fields-only ScriptableObject carrying an index, a NotifyData, an untyped object, a name and two
 * bytes.
 */
using UnityEngine;

public class NotifyPara : ScriptableObject
{
	public int idx;

	public NotifyData Notify;

	public object obj;

	public string AniPlayName = string.Empty;

	public byte BeAttNum;

	public byte BeAttIdx;
}
