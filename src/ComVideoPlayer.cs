/*
 * Plays a list of advert videos in turn, or a single direct link, through a MediaPlayerCtrl.
 * Before loading, it turns each source address into a playable URL through YoutubeVideo on a
 * background task. InitOnce must run first to install the sizing, end and error handlers.
 * InitOnce_Advertise then chains handlers that wait after an end or an error and then either move
 * to the next entry or replay the direct link. _adlist mirrors the player data's MovieList and is
 * copied again whenever the two counts differ.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComVideoPlayer : MonoBehaviour
{
	public GameObject ic_GameObject;

	public RawImage ic_BackImage;

	public YoutubeVideo ic_Youtube;

	public MediaPlayerCtrl ic_MediaPlayer;

	public RawImage ic_VideoImage;

	/// <summary>
	/// Size of the player's RectTransform, captured at the end of InitOnce; the first-frame handler
	/// fits each video inside it.
	/// </summary>
	private Rect _VideoRect = default(Rect);

	private GS_ADData _adData = null;

	private List<GS_ADData> _adlist = new List<GS_ADData>();

	/// <summary>
	/// Position of the current entry in _adlist, read by NowVideo and moved by the Play, PreVideo
	/// and NextVideo methods.
	/// </summary>
	private int adIndex = 0;

	private bool Movieing = false;

	private bool InDirect = false;

	private bool InitReady = false;

	private bool isPause = false;

	public void InitOnce()
	{
		ic_MediaPlayer.GetComponent<RawImage>().enabled = false;
		ic_MediaPlayer.OnVideoFirstFrameReady = delegate
		{
			int videoWidth = ic_MediaPlayer.GetVideoWidth();
			int videoHeight = ic_MediaPlayer.GetVideoHeight();
			float videoAspect = (float)videoWidth / (float)videoHeight;
			float width = _VideoRect.width;
			float height = _VideoRect.height;
			float rectAspect = width / height;
			ic_MediaPlayer.GetComponent<RawImage>().enabled = true;
			// Shrinks one axis so the whole video fits. For a 1600x900 rect (aspect about 1.78)
			// and a 1280x960 video (aspect about 1.33), x becomes 1.33/1.78, about 0.75, and y
			// stays 1, leaving bars at the sides.
			if (rectAspect >= videoAspect)
			{
				float x = videoAspect / rectAspect;
				float y = 1f;
				ic_MediaPlayer.GetComponent<RectTransform>().localScale = new Vector3(x, y);
			}
			else
			{
				float x2 = 1f;
				float y2 = rectAspect / videoAspect;
				ic_MediaPlayer.GetComponent<RectTransform>().localScale = new Vector3(x2, y2);
			}
			// A pause requested while the source was still loading takes effect once the first
			// frame arrives.
			if (isPause)
			{
				ic_MediaPlayer.Pause();
			}
		};
		ic_MediaPlayer.OnEnd = delegate
		{
			ic_MediaPlayer.Stop();
			ic_MediaPlayer.UnLoad();
			GC.Collect();
		};
		ic_MediaPlayer.OnVideoError = delegate(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
		{
			Debug.LogError(string.Format("影片錯誤：errorCode={0}  errorCodeExtra={1}", errorCode, errorCodeExtra));
			ic_MediaPlayer.GetComponent<RawImage>().enabled = false;
			ic_MediaPlayer.Stop();
			ic_MediaPlayer.UnLoad();
			GC.Collect();
		};
		_VideoRect = ic_MediaPlayer.GetComponent<RectTransform>().rect;
	}

	public void InitOnce_Advertise()
	{
		// Delegate.Combine appends after the handlers InitOnce set, so the stop and unload run
		// before the next video is scheduled.
		ic_MediaPlayer.OnEnd = (MediaPlayerCtrl.VideoEnd)System.Delegate.Combine(ic_MediaPlayer.OnEnd, (MediaPlayerCtrl.VideoEnd)delegate
		{
			StartCoroutine(PlayAdvertise_WaitSeconds());
		});
		ic_MediaPlayer.OnVideoError = (MediaPlayerCtrl.VideoError)System.Delegate.Combine(ic_MediaPlayer.OnVideoError, (MediaPlayerCtrl.VideoError)delegate
		{
			// ResetVideo clears the file name, so it is still empty when Process_YoutubeVideo
			// raises this handler after failing to resolve a URL. Such an entry is dropped instead
			// of retried.
			if (string.IsNullOrEmpty(ic_MediaPlayer.m_strFileName) && _adData != null)
			{
				_adlist.Remove(_adData);
				// Dropped from the player's list too, so the count check does not load it back.
				PlayerControl.CurrentControl.PlayerData.MovieList.Remove(_adData);
				_adData = null;
			}
			StartCoroutine(PlayAdvertise_WaitSeconds());
		});
		InitReady = true;
	}

	public GS_ADData NowVideo
	{
		get
		{
			return _adlist[adIndex];
		}
	}

	/// <summary>
	/// True only when playback has started and is currently paused.
	/// </summary>
	public bool CanContinue()
	{
		return isPause && Movieing;
	}

	public bool Paused
	{
		get
		{
			return isPause;
		}
	}

	public bool Directing
	{
		get
		{
			return InDirect;
		}
	}

	public bool IsReady
	{
		get
		{
			return InitReady;
		}
	}

	public bool FirstPlay()
	{
		return Movieing;
	}

	public void Pause()
	{
		ic_MediaPlayer.Pause();
		isPause = true;
	}

	public void Stop()
	{
		ic_MediaPlayer.Stop();
		ic_MediaPlayer.UnLoad();
		GC.Collect();
	}

	public void ContinuePlay()
	{
		ic_MediaPlayer.Play();
		isPause = false;
	}

	/// <summary>
	/// Sets direct mode, so the end and error handlers replay the player data's DirectLink instead
	/// of advancing. An empty address just clears the player.
	/// </summary>
	public void Play(string sourceVideoUrl)
	{
		InDirect = true;
		Movieing = true;
		if (string.IsNullOrEmpty(sourceVideoUrl))
		{
			ResetVideo();
			return;
		}
		App.Behaviour.StartCoroutine(Process_YoutubeVideo(sourceVideoUrl));
	}

	/// <summary>
	/// Starts the list from its first entry. With an empty list, it clears _adData and plays
	/// nothing.
	/// </summary>
	public void Play()
	{
		InDirect = false;
		CheckList();
		if (_adlist.Count <= 0)
		{
			_adData = null;
			return;
		}
		Movieing = true;
		adIndex = 0;
		_adData = _adlist[adIndex];
		App.Behaviour.StartCoroutine(Process_YoutubeVideo(_adData.PName));
	}

	public void AdvertisePlay()
	{
		CheckList();
		if (_adlist.Count <= 0)
		{
			_adData = null;
			return;
		}
		Movieing = true;
		// The int overload excludes the upper bound, so the index stays within 0 to Count-1.
		adIndex = UnityEngine.Random.Range(0, _adlist.Count);
		_adData = _adlist[adIndex];
		App.Behaviour.StartCoroutine(Process_YoutubeVideo(_adData.PName));
	}

	public void PreVideo()
	{
		CheckList();
		if (_adlist.Count <= 0)
		{
			_adData = null;
			return;
		}
		// Wraps backward: with three entries and index 0, adIndex becomes 3, then 2, the last
		// entry.
		if (adIndex == 0)
		{
			adIndex = _adlist.Count;
		}
		adIndex--;
		_adData = _adlist[adIndex];
		App.Behaviour.StartCoroutine(Process_YoutubeVideo(_adData.PName));
	}

	public void NextVideo()
	{
		CheckList();
		if (_adlist.Count <= 0)
		{
			_adData = null;
			return;
		}
		adIndex++;
		if (adIndex >= _adlist.Count)
		{
			adIndex = 0;
		}
		_adData = _adlist[adIndex];
		App.Behaviour.StartCoroutine(Process_YoutubeVideo(_adData.PName));
	}

	public void CheckList()
	{
		// Only the counts are compared, so a MovieList whose entries changed but kept the same
		// count is not copied again.
		if (_adlist.Count != PlayerControl.CurrentControl.PlayerData.MovieList.Count)
		{
			_adlist.Clear();
			_adlist.AddRange(PlayerControl.CurrentControl.PlayerData.MovieList);
		}
	}

	private IEnumerator PlayAdvertise_WaitSeconds()
	{
		// Copies again every 3 seconds until the copy matches the player data and is non-empty,
		// then waits 3 more seconds before playing.
		while (_adlist.Count != PlayerControl.CurrentControl.PlayerData.MovieList.Count || _adlist.Count == 0)
		{
			_adlist.Clear();
			_adlist.AddRange(PlayerControl.CurrentControl.PlayerData.MovieList);
			yield return new WaitForSeconds(3f);
		}
		yield return new WaitForSeconds(3f);
		if (InDirect)
		{
			Play(PlayerControl.CurrentControl.PlayerData.DirectLink);
		}
		else
		{
			NextVideo();
		}
	}

	/// <summary>
	/// Nothing stays visible after this until the first-frame handler enables the image again.
	/// </summary>
	public void ResetVideo()
	{
		ic_MediaPlayer.Stop();
		ic_MediaPlayer.UnLoad();
		ic_MediaPlayer.enabled = false;
		ic_MediaPlayer.m_strFileName = null;
		ic_MediaPlayer.GetComponent<RawImage>().enabled = false;
	}

	private IEnumerator Process_YoutubeVideo(string aVideoUrl)
	{
		ResetVideo();
		if (!string.IsNullOrEmpty(aVideoUrl))
		{
			string videoUrl = null;
			Action action = delegate
			{
				// Tries the streaming request first and then the 720 request. Exceptions from
				// either leave videoUrl null, which is reported below as an error.
				string youtubeID = ic_Youtube.GetYoutubeID(aVideoUrl);
				if (!string.IsNullOrEmpty(youtubeID))
				{
					try
					{
						videoUrl = ic_Youtube.RequestStreamVideo(youtubeID);
					}
					catch
					{
					}
					if (string.IsNullOrEmpty(videoUrl))
					{
						try
						{
							videoUrl = ic_Youtube.RequestVideo(youtubeID, 720);
						}
						catch
						{
						}
					}
				}
			};
			// Resolving the stream URL blocks, so it runs on a pool thread while the coroutine
			// checks for completion once per frame. Task.Run: .NET has no delegate BeginInvoke.
			IAsyncResult asy = System.Threading.Tasks.Task.Run(action);
			if (asy != null)
			{
				while (!asy.IsCompleted)
				{
					yield return null;
				}
				((System.Threading.Tasks.Task)asy).Wait();
				if (!string.IsNullOrEmpty(videoUrl))
				{
					if (ic_MediaPlayer != null)
					{
						ic_MediaPlayer.enabled = true;
						ic_MediaPlayer.Load(videoUrl);
						ic_MediaPlayer.Play();
					}
				}
				else
				{
					// Raising the error handler by hand sends an unresolved address down the same
					// drop-and-advance path as a playback failure.
					ic_MediaPlayer.OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN, MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN);
				}
			}
			else
			{
				MessageDialog.Show("影片處理過程中有問題", null, null, null);
			}
		}
	}

	/// <summary>
	/// Opens the current advert's link and plays a button sound, except in direct mode or when the
	/// link is empty. _adData must be non-null here.
	/// </summary>
	private void GoLink()
	{
		if (InDirect)
		{
			return;
		}
		if (string.IsNullOrEmpty(_adData.Link))
		{
			return;
		}
		Application.OpenURL(_adData.Link);
		AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
	}
}
