// Stand-in for Unity's AudioSource, AudioListener and AudioRolloffMode: nothing is heard; a source records
// what it was asked to play and reports playing until stopped, paused, disabled or its clip's length has passed.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, maxDistance = 500;
        public bool mute, loop, playOnAwake = true;
        public int priority = 128;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        public AudioClip lastOneShot;
        bool playing, paused;
        float started, pausedAt;

        public float time { get { return !playing ? 0 : (paused ? pausedAt : Time.time) - started; } }

        public bool isPlaying
        {
            get
            {
                if (!playing || paused || !isActiveAndEnabled) return false;
                if (!loop && clip != null && clip.length > 0 && time >= clip.length) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            if (playing && paused) { started = Time.time - pausedAt; paused = false; return; }
            started = Time.time;
            playing = true;
            paused = false;
        }

        public void Pause() { if (playing && !paused) { pausedAt = Time.time - started; paused = true; } }
        public void Stop() { playing = paused = false; }
        /// <summary>
        /// Unity plays the given clip once on top of whatever the source is playing; this stub only
        /// stores it in lastOneShot and ignores volumeScale, so isPlaying and time are left
        /// unchanged.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { lastOneShot = clip; }
    }
}
