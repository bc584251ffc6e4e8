/*
 * Component form of HurtSoundData plus an Anime string; Convert copies the clips, volume and frame
 * and leaves Anime unchanged.
 */
using UnityEngine;

public class NotifyHurtSound : MonoBehaviour
{
	public AudioClip NormalSound1;

	public AudioClip NormalSound2;

	public AudioClip CriticalSound;

	public float Volume = 1f;

	public float NotifyFrame;

	public string Anime = string.Empty;

	public void Convert(HurtSoundData data)
	{
		NormalSound1 = data.NormalSound1;
		NormalSound2 = data.NormalSound2;
		CriticalSound = data.CriticalSound;
		Volume = data.Volume;
		NotifyFrame = data.NotifyFrame;
	}
}
