/*
 * Component that owns lists of notify components for hit sounds, motion sounds, hurt sounds, scale
 * effects and destroy events. When it is destroyed, every entry of each non-null list is passed to
 * Object.Destroy, and then the list is cleared and set to null, so the listed components go with
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotifyData : MonoBehaviour
{
	public List<NotifyHitSound> HitEffectSoundDatas;
	public List<NotifyMotionSound> MotionSoundDatas;
	public List<NotifyHurtSound> HurtSoundDatas;
	public List<NotifyScale> ScaleEffectDatas;
	public List<NotifyDestroy> DestroyEffectDatas;

	/// <summary>
	/// Each list is handled on its own, so a null list is skipped without affecting the others.
	/// </summary>
	private void OnDestroy()
	{
		if (HitEffectSoundDatas != null)
		{
			for (int i = 0; i < HitEffectSoundDatas.Count; i++)
			{
				Object.Destroy(HitEffectSoundDatas[i]);
			}
			HitEffectSoundDatas.Clear();
			HitEffectSoundDatas = null;
		}
		if (MotionSoundDatas != null)
		{
			for (int j = 0; j < MotionSoundDatas.Count; j++)
			{
				Object.Destroy(MotionSoundDatas[j]);
			}
			MotionSoundDatas.Clear();
			MotionSoundDatas = null;
		}
		if (HurtSoundDatas != null)
		{
			for (int k = 0; k < HurtSoundDatas.Count; k++)
			{
				Object.Destroy(HurtSoundDatas[k]);
			}
			HurtSoundDatas.Clear();
			HurtSoundDatas = null;
		}
		if (ScaleEffectDatas != null)
		{
			for (int l = 0; l < ScaleEffectDatas.Count; l++)
			{
				Object.Destroy(ScaleEffectDatas[l]);
			}
			ScaleEffectDatas.Clear();
			ScaleEffectDatas = null;
		}
		if (DestroyEffectDatas != null)
		{
			for (int m = 0; m < DestroyEffectDatas.Count; m++)
			{
				Object.Destroy(DestroyEffectDatas[m]);
			}
			DestroyEffectDatas.Clear();
			DestroyEffectDatas = null;
		}
	}
}
