/*
 * Component form of HitEffectSoundData, with Index and Anime added.
 */
using UnityEngine;

public class NotifyHitSound : MonoBehaviour
{
	public bool LastHit;

	public int HitCount = 1;

	public int SoundCount;

	public AudioClip Sound1;

	public AudioClip Sound2;

	public AudioClip Sound3;

	public float Volume = 1f;

	public float NotifyFrame;

	public int Index;

	public string Anime = string.Empty;

	/// <summary>
	/// Copies every HitEffectSoundData field, while Index and Anime keep the values they already
	/// had.
	/// </summary>
	public void Convert(HitEffectSoundData data)
	{
		HitCount = data.HitCount;
		LastHit = data.LastHit;
		SoundCount = data.SoundCount;
		Sound1 = data.Sound1;
		Sound2 = data.Sound2;
		Sound3 = data.Sound3;
		Volume = data.Volume;
		NotifyFrame = data.NotifyFrame;
	}
}
