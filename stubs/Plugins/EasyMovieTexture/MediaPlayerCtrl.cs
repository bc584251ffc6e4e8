// Stand-in for Easy Movie Texture's MediaPlayerCtrl component: no video is decoded here. It prints what it was asked
// to play; Play raises OnVideoFirstFrameReady for a newly loaded clip, and on the next frame the clip (which has no
// frames here) ends and raises OnEnd. A loaded clip reports a 1280x720 picture.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_ERROR
	{
		MEDIA_ERROR_UNKNOWN = 1
	}

	public delegate void VideoFirstFrameReady();

	public delegate void VideoEnd();

	public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

	public string m_strFileName;
	public GameObject[] m_TargetMaterial;

	public VideoFirstFrameReady OnVideoFirstFrameReady;
	public VideoEnd OnEnd;
	public VideoError OnVideoError;

	private string loadedFile;
	private bool firstFrameShown;
	private bool playing;

	public void Load(string strFileName)
	{
		Debug.Log("[MediaPlayerCtrl] Load " + strFileName);
		m_strFileName = strFileName;
		loadedFile = strFileName;
		firstFrameShown = false;
		playing = false;
	}

	public void Play()
	{
		if (loadedFile == null && !string.IsNullOrEmpty(m_strFileName))
		{
			Load(m_strFileName);
		}
		if (loadedFile == null)
		{
			Debug.Log("[MediaPlayerCtrl] Play: nothing loaded");
			return;
		}
		Debug.Log("[MediaPlayerCtrl] Play " + loadedFile);
		playing = true;
		if (!firstFrameShown)
		{
			firstFrameShown = true;
			if (OnVideoFirstFrameReady != null) OnVideoFirstFrameReady();
		}
	}

	public void Pause()
	{
		if (playing) Debug.Log("[MediaPlayerCtrl] Pause");
		playing = false;
	}

	public void Stop()
	{
		playing = false;
	}

	public void UnLoad()
	{
		loadedFile = null;
		firstFrameShown = false;
		playing = false;
	}

	public void SeekTo(int iSeek)
	{
	}

	public void SetVolume(float fVolume)
	{
		Debug.Log("[MediaPlayerCtrl] SetVolume " + fVolume);
	}

	public int GetVideoWidth()
	{
		return loadedFile == null ? 0 : 1280;
	}

	public int GetVideoHeight()
	{
		return loadedFile == null ? 0 : 720;
	}

	void Update()
	{
		if (playing)
		{
			playing = false;
			Debug.Log("[MediaPlayerCtrl] end of " + loadedFile);
			if (OnEnd != null) OnEnd();
		}
	}
}
