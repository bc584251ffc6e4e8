/*
 * Component form of ScaleEffectData that also records the names of its effect objects; when
 * destroyed, it destroys the effect object it points to.
 */
using UnityEngine;

public class NotifyScale : MonoBehaviour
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

	public string Anime = string.Empty;

	public string BeAttStr = string.Empty;

	/// <summary>
	/// The effect objects come from the parameters, not from data.EffectClass or data.BeAttEffect.
	/// A null one leaves Anime or BeAttStr at its previous value.
	/// </summary>
	public void Convert(ScaleEffectData data, GameObject particle, GameObject aBeAttEffect)
	{
		EffectClass = particle;
		if (EffectClass != null)
		{
			Anime = EffectClass.name;
		}
		Bone = data.Bone;
		OffsetLocation = data.OffsetLocation;
		OffsetRotation = data.OffsetRotation;
		Attach = data.Attach;
		Tag = data.Tag;
		DrawScale = data.DrawScale;
		NotifyFrame = data.NotifyFrame;
		MoveKind = data.MoveKind;
		BeAttEffect = aBeAttEffect;
		if (BeAttEffect != null)
		{
			BeAttStr = aBeAttEffect.name;
		}
	}

	private void OnDestroy()
	{
		// allowDestroyingAssets is true, so EffectClass is destroyed even when it refers to an
		// asset.
		Object.DestroyImmediate(EffectClass, true);
	}
}
