/*
 * Component form of MotionSoundData plus an Anime string; Convert copies the count, the three
 * clips, the volume and the frame and leaves Anime unchanged.
 */
using UnityEngine;

public class NotifyMotionSound : MonoBehaviour
{
	public int SoundCount;

	public AudioClip Sound1;

	public AudioClip Sound2;

	public AudioClip Sound3;

	public float Volume = 1f;

	public float NotifyFrame;

	public string Anime = string.Empty;

	public void Convert(MotionSoundData data)
	{
		SoundCount = data.SoundCount;
		Sound1 = data.Sound1;
		Sound2 = data.Sound2;
		Sound3 = data.Sound3;
		Volume = data.Volume;
		NotifyFrame = data.NotifyFrame;
	}
}
