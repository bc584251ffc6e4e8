/*
 * Plays background music and one-shot sound effects whose clips are named in the R_Sound table and
 * loaded on demand from asset bundles under "sound/". A play request looks up the table row, then
 * a coroutine polls GetClip every 0.01 seconds. The first miss for a row queues it in _requests
 * and starts RequestToRead, and later polls return the clip once it is cached in _allClips. Music
 * goes through _audioMusic on this object, effects through _audioSound on the listener's object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioClipManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so static callers get null before Awake and after
	/// destruction.
	/// </summary>
	private static AudioClipManager _instance;
	
	private const float LOBBY_VOLUME = 0.8f;
	private const float BATTLE_VOLUME = 0.5f;
	
	private TableField<R_Sound> _SoundDatas;
	private AudioSource _audioMusic;
	private R_Sound _audioMusicData;
	private AudioSource _audioSound;
	
	private eSoundItem m_BGMSound;
	
	/// <summary>
	/// Clip cache keyed by R_Sound.FileName, filled by RequestToRead and emptied by ClearAllClips.
	/// </summary>
	private Dictionary<string, AudioClip> _allClips = new Dictionary<string, AudioClip>();
	private List<AudioClip> _dontClearClips = new List<AudioClip>();
	
	private List<AssetBundleReader> _loaders = new List<AssetBundleReader>();
	/// <summary>
	/// Runs parallel to _loaders: entry i is the row whose bundle reader is _loaders[i]. This holds
	/// because RequestToRead adds its reader before its first yield, right after GetClip adds the
	/// row.
	/// </summary>
	private List<R_Sound> _requests = new List<R_Sound>();
	
	public static AudioClipManager Instance
	{
		get
		{
			return _instance;
		}
	}
	
	void Awake()
	{
		_instance = this;
		
		// An existing listener is reused; otherwise one is added to the main camera, or to any
		// camera if there is no main one.
		AudioListener listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		
		if (listener == null) {
			Camera mCamera = Camera.main;
			if(mCamera == null)
				mCamera = FindObjectOfType(typeof(Camera)) as Camera;
			
			if (mCamera != null)
				listener = mCamera.gameObject.AddComponent<AudioListener>();
		}
		
		// Effects play from the listener's object, reusing an AudioSource already there.
		_audioSound = listener.GetComponent<AudioSource>();
		
		if (_audioSound == null)
			_audioSound = listener.gameObject.AddComponent<AudioSource>();
		
		_audioMusic = this.gameObject.AddComponent<AudioSource>();
		_audioMusic.rolloffMode = AudioRolloffMode.Linear;
		_audioMusic.maxDistance = GlobalConst.LAYER_DISTANCE[30];
		_audioMusic.volume = LOBBY_VOLUME;

		Preload();
	}
	
	public void Preload() {}
	
	void OnDestroy()
	{
		ClearAllClips();
		_allClips = null;
		_requests = null;
		_instance = null;
	}
	
	public AudioClip GetClip(eSoundItem sound)
	{
		R_Sound soundData = GetSoundData((int)sound);
		
		return GetClip(soundData);
	}
	
	public AudioClip GetClip(R_Sound soundData)
	{
		// Rows with no file name, or with the name "0", have no clip.
		if (string.IsNullOrEmpty(soundData.FileName) || soundData.FileName == "0")
			return null;
		
		AudioClip clip = null;
		string key = soundData.FileName;
		
		if (_allClips.TryGetValue(key, out clip)) return clip;
		
		string request = key;
		
		// Only one pending load per row: a repeated miss while loading returns null without
		// starting another reader.
		if (!string.IsNullOrEmpty(request) && !_requests.Contains(soundData))
		{
			_requests.Add(soundData);
			StartCoroutine(RequestToRead(request));
		}
		
		return null;
	}	
	
	IEnumerator RequestToRead(string assetName)
	{
		string assetPath = "sound/" + assetName.ToLower();
		AssetBundleReader reader = new AssetBundleReader(assetPath, this);
		_loaders.Add(reader);
		
		// Only the coroutine that queued the first reader runs the polling loop below. Ones
		// started while it runs just add their reader and end, and the loop picks them up.
		if (_loaders.Count > 1)
			yield break;
		
		while (_loaders.Count > 0)
		{
			yield return null;
			
			for (int i = 0; i < _loaders.Count; ++i)
			{
				reader = _loaders[i];
				
				if (!reader.isDone) continue;
				
				// The name comes from the matching request rather than the parameter, since this
				// loop also finishes readers started by other calls.
				assetName = _requests[i].FileName;
				if (reader.assetBundle == null)
				{
					Debug.LogError(string.Format("聲音載入失敗：{0}", assetPath));
				}
				else
				{
					AudioClip clip = null;
					if (!_allClips.TryGetValue(assetName, out clip))
					{
						clip = reader.assetBundle.LoadAsset<AudioClip>(assetName);
						if(clip)  _allClips.Add(assetName, clip);
					}
				}

				// Removing the pair and stepping i back keeps both lists aligned and visits the
				// entry that shifted into slot i. A failed load is dropped too, so a waiting
				// coroutine's next GetClip queues a fresh request.
				_loaders.RemoveAt(i);
				_requests.RemoveAt(i);
				--i;
				
				// Unload(false) frees the bundle but keeps the clip already loaded from it; the reader
				// then drops this manager's refs and unloads dependencies nobody else uses.
				if (reader.assetBundle) 
					reader.assetBundle.Unload(false);
				reader.UnloadAssetBundles();
			}
		}
	}
	
	R_Sound GetSoundData(int idx)
	{
		if (_SoundDatas == null) TableData.GetTable<R_Sound>(out _SoundDatas);
		
		R_Sound sound;
		if (_SoundDatas != null && _SoundDatas.TryGetValue(idx, out sound))
			return sound;
		
		// An unknown index yields a fresh default row rather than null, so callers can read
		// FileName without a null check.
		return new R_Sound();
	}
	
	public void ClearAllClips()
	{
		if (_allClips != null)
		{
			// Outside the editor cached clips are destroyed, assets included; in the editor only
			// the references are dropped. Clips in _dontClearClips survive and are re-added under
			// their clip names.
			if (!Application.isEditor)
			{
				foreach (AudioClip clip in _allClips.Values)
				{
					if (clip != null && !_dontClearClips.Contains(clip))
						DestroyImmediate(clip, true);
				}
			}

			_allClips.Clear();

			foreach (AudioClip clip in _dontClearClips)
			{
				if (clip != null && !_allClips.ContainsKey(clip.name))
					_allClips.Add(clip.name, clip);
			}
		}
		
		// With both lists emptied, a running RequestToRead loop finds no readers and ends.
		_requests.Clear();
		_loaders.Clear();
	}
	
	public void PlayMusic(eSoundItem sound)
	{
		if (!SetPreference.Self.SoundIsOn)
			return;
		
		m_BGMSound = sound;
		
		R_Sound soundData = GetSoundData((int)sound);
		
		// Recorded so PlayBGM can ignore a clip that finishes loading after a newer PlayMusic
		// call.
		_audioMusicData = soundData;
		
		StartCoroutine(WaitForLoadBGM(soundData));				
	}
	
	public void PlayMusic(int audioID)
	{
		PlayMusic((eSoundItem)audioID);
	}
	
	public void PlaySound(eSoundItem sound)
	{
		if (!SetPreference.Self.SoundIsOn) 
			return;
		
		if (sound == eSoundItem.None)
			return;
			
		R_Sound soundData = GetSoundData((int)sound);
		
		StartCoroutine(WaitForLoadSound(soundData));
	}

	public void PlaySound(int audioID)
	{
		PlaySound((eSoundItem)audioID);
	}
		
	public void UpdatePreference()
	{
		// Only effects are muted; music relies on the SoundIsOn checks in the play methods.
		_audioSound.mute = !SetPreference.Self.SoundIsOn;
	}

	IEnumerator PlayBGM(AudioClip audioClip)
	{
		if (audioClip == null) yield break;
		
		// Stale loads are dropped: only the most recently requested music starts.
		if (!audioClip.name.Equals(_audioMusicData.FileName)) yield break;
		
		_audioMusic.clip = audioClip;
		_audioMusic.loop = true;
		// Replaces the LOBBY_VOLUME set in Awake.
		_audioMusic.volume = 1f;
		
		if (SetPreference.Self.SoundIsOn)
			_audioMusic.Play();
		else
			_audioMusic.Pause();
	}
	
	public void StopBGM()
	{
		if (_audioMusic)
			_audioMusic.Stop();
	}		
	
	public void PauseBGM()
	{
		if (_audioMusic)
			_audioMusic.Pause();
	}
	
	public void ForcePlayBGM()
	{
		if (_audioMusic && SetPreference.Self.SoundIsOn)
		{
			_audioMusic.Play();
		}
	}
	
	IEnumerator WaitForLoadSound(R_Sound soundData)
	{
		if (string.IsNullOrEmpty(soundData.FileName)) yield break;
		
		AudioClip audioClip = null;
		while((audioClip = GetClip(soundData)) == null)
		{
			yield return new WaitForSeconds(0.01f);
		}
		
		if(SetPreference.Self.SoundIsOn)
		{
			_audioSound.priority = 50;
			_audioSound.pitch = 1.0f;
			// PlayOneShot overlaps with effects already playing, at twice the clip's volume.
			_audioSound.PlayOneShot(audioClip, 2.0f);
		}
	}
	
	IEnumerator WaitForLoadBGM(R_Sound soundData)
	{
		if (string.IsNullOrEmpty(soundData.FileName)) yield break;
		
		AudioClip audioClip = null;
		while ((audioClip = GetClip(soundData)) == null)
		{
			yield return new WaitForSeconds(0.01f);
		}
		
		// Requesting the music already assigned leaves it playing instead of restarting it.
		if (_audioMusic.clip != null && _audioMusic.clip.name == audioClip.name)
			yield break;
		
		StartCoroutine(PlayBGM(audioClip));
	}
}
