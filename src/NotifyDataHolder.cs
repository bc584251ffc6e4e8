/*
 * ScriptableObject holding lists of the plain notify records that the notify components' Convert
 * methods take as input. When it is destroyed, it nulls each entry, then clears and drops each
 * list. The records are plain classes, so only references are released and no Unity object is
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotifyDataHolder : ScriptableObject
{
	public List<HitEffectSoundData> HitEffectSoundDatas;
	public List<MotionSoundData> MotionSoundDatas;
	public List<HurtSoundData> HurtSoundDatas;
	public List<ScaleEffectData> ScaleEffectDatas;
	public List<DestroyEffectData> DestroyEffectDatas;

	private void OnDestroy()
	{
		if (HitEffectSoundDatas != null)
		{
			for (int i = 0; i < HitEffectSoundDatas.Count; i++)
			{
				HitEffectSoundDatas[i] = null;
			}
			HitEffectSoundDatas.Clear();
			HitEffectSoundDatas = null;
		}
		if (MotionSoundDatas != null)
		{
			for (int j = 0; j < MotionSoundDatas.Count; j++)
			{
				MotionSoundDatas[j] = null;
			}
			MotionSoundDatas.Clear();
			MotionSoundDatas = null;
		}
		if (HurtSoundDatas != null)
		{
			for (int k = 0; k < HurtSoundDatas.Count; k++)
			{
				HurtSoundDatas[k] = null;
			}
			HurtSoundDatas.Clear();
			HurtSoundDatas = null;
		}
		if (ScaleEffectDatas != null)
		{
			for (int l = 0; l < ScaleEffectDatas.Count; l++)
			{
				ScaleEffectDatas[l] = null;
			}
			ScaleEffectDatas.Clear();
			ScaleEffectDatas = null;
		}
		if (DestroyEffectDatas != null)
		{
			for (int m = 0; m < DestroyEffectDatas.Count; m++)
			{
				DestroyEffectDatas[m] = null;
			}
			DestroyEffectDatas.Clear();
			DestroyEffectDatas = null;
		}
	}
}
