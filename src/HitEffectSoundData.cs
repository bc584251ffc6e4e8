/*
 * Plain record of a hit sound cue: up to three clips with a count, a volume, a notify frame and
 * hit settings, copied by ShallowCopy and reset by Clear.
 */
using UnityEngine;

public class HitEffectSoundData
{
	public bool LastHit;

	public int HitCount = 1;

	public int SoundCount;

	public AudioClip Sound1;

	public AudioClip Sound2;

	public AudioClip Sound3;

	public float Volume = 1f;

	public float NotifyFrame;

	public HitEffectSoundData ShallowCopy()
	{
		return (HitEffectSoundData)MemberwiseClone();
	}

	public void Clear()
	{
		// Restores the field initializer values, so HitCount and Volume go back to 1 rather than
		// 0.
		HitCount = 1;
		LastHit = false;
		SoundCount = 0;
		Sound1 = null;
		Sound2 = null;
		Sound3 = null;
		Volume = 1f;
		NotifyFrame = 0f;
	}
}
