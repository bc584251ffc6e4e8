/*
 * Forwards music and sound requests to AudioClipManager.Instance, using either the inspector-set
 * AudioID or an explicit id; each call is silently dropped while no manager instance exists.
 */
using UnityEngine;

public class AudioPlay : MonoBehaviour 
{
	public int AudioID;

	void Awake ()
	{
		this.enabled = false;
	}

	public void PlayMusic()
	{
		if(AudioClipManager.Instance)
		{
			AudioClipManager.Instance.PlayMusic(AudioID);
		}
	}
	
	public void PlayMusic(int id)
	{
		if(AudioClipManager.Instance)
		{
			AudioClipManager.Instance.PlayMusic(id);
		}
	}

	public void PlaySound()
	{
		if(AudioClipManager.Instance)
		{
			AudioClipManager.Instance.PlaySound(AudioID);
		}
	}
	
	public void PlaySound(int id)
	{
		if(AudioClipManager.Instance)
		{
			AudioClipManager.Instance.PlaySound(id);
		}
	}
}
