/*
 * Plain record of a hurt sound cue with two normal clips, a critical clip, a volume and a notify
 * frame; ShallowCopy shares the same clip references.
 */
using UnityEngine;

public class HurtSoundData
{
	public AudioClip NormalSound1;

	public AudioClip NormalSound2;

	public AudioClip CriticalSound;

	public float Volume = 1f;

	public float NotifyFrame;

	public HurtSoundData ShallowCopy()
	{
		return (HurtSoundData)MemberwiseClone();
	}

	public void Clear()
	{
		NormalSound1 = null;
		NormalSound2 = null;
		CriticalSound = null;
		Volume = 1f;
		NotifyFrame = 0f;
	}
}
