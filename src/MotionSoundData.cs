/*
 * Plain record of a motion sound cue with up to three clips, a count, a volume and a notify frame;
 * Clear restores the initializer defaults, with Volume at 1.
 */
using UnityEngine;

public class MotionSoundData
{
	public int SoundCount;

	public AudioClip Sound1;

	public AudioClip Sound2;

	public AudioClip Sound3;

	public float Volume = 1f;

	public float NotifyFrame;

	public MotionSoundData ShallowCopy()
	{
		return (MotionSoundData)MemberwiseClone();
	}

	public void Clear()
	{
		SoundCount = 0;
		Sound1 = null;
		Sound2 = null;
		Sound3 = null;
		Volume = 1f;
		NotifyFrame = 0f;
	}
}
