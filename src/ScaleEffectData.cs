/*
 * Plain record for a spawned effect: the effect object, a bone name, location and rotation
 * offsets, an attach flag, a tag, a draw scale, a frame and a move kind. NotifyScale.Convert
 * copies all of it except the two GameObjects.
 */
using UnityEngine;

public class ScaleEffectData
{
	public GameObject EffectClass;

	public bool Attach;

	public float NotifyFrame;

	public float MoveKind;

	public GameObject BeAttEffect;

	public string Bone = string.Empty;

	public Vector3 OffsetLocation = Vector3.zero;

	public Vector3 OffsetRotation = Vector3.zero;

	public string Tag = string.Empty;

	public float DrawScale = 1f;

	public ScaleEffectData ShallowCopy()
	{
		return (ScaleEffectData)MemberwiseClone();
	}

	/// <summary>
	/// Restores the initializer defaults, including DrawScale 1.
	/// </summary>
	public void Clear()
	{
		EffectClass = null;
		Bone = string.Empty;
		OffsetLocation = Vector3.zero;
		OffsetRotation = Vector3.zero;
		Attach = false;
		Tag = string.Empty;
		DrawScale = 1f;
		NotifyFrame = 0f;
		MoveKind = 0f;
		BeAttEffect = null;
	}
}
