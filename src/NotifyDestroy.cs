/*
 * Component form of DestroyEffectData; Convert copies its tag and frame and leaves Anime
 * unchanged.
 */
using UnityEngine;

public class NotifyDestroy : MonoBehaviour
{
	public float NotifyFrame;
	public string DestroyTag = string.Empty;
	public string Anime = string.Empty;

	public void Convert(DestroyEffectData data)
	{
		DestroyTag = data.DestroyTag;
		NotifyFrame = data.NotifyFrame;
	}
}
