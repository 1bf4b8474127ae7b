// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (plain .NET replacement; no sound is
// made). A source plays its clip from Play until Stop, or until the clip's length (over the pitch) has
// passed in real time when it does not loop; a null clip never plays. PlayOneShot plays alongside.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
	public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

	public sealed class AudioClip : Object
	{
		int samplesValue = 44100;
		int frequencyValue = 44100;
		int channelsValue = 1;

		AudioClip() { }

		/// <summary>Seconds: samples over frequency (a clip loaded without art lasts 1 s).</summary>
		public float length { get { return frequencyValue > 0 ? (float)samplesValue / frequencyValue : 0f; } }
		public int samples { get { return samplesValue; } }
		public int frequency { get { return frequencyValue; } }
		public int channels { get { return channelsValue; } }
		public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
		public bool preloadAudioData { get { return true; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.samplesValue = Math.Max(0, lengthSamples);
			c.channelsValue = Math.Max(1, channels);
			c.frequencyValue = Math.Max(1, frequency);
			return c;
		}

		/// <summary>Stand-in helper for the host: a silent clip of that name and length in seconds.</summary>
		public static AudioClip Create(string name, float lengthSeconds)
		{
			return Create(name, (int)Math.Round(lengthSeconds * 44100), 1, 44100, false);
		}

		public bool LoadAudioData() { return true; }
		public bool UnloadAudioData() { return true; }
		public bool GetData(float[] data, int offsetSamples) { if (data != null) Array.Clear(data, 0, data.Length); return true; }
		public bool SetData(float[] data, int offsetSamples) { return true; }
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip clipValue;
		bool playing;
		bool paused;
		float startedAt;      // unscaled time the clip's position 0 lines up with
		float pausedPosition;
		float oneShotsEnd = float.NegativeInfinity;

		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public float panStereo { get; set; }
		public int priority { get; set; } = 128;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float dopplerLevel { get; set; } = 1f;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool bypassEffects { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }

		/// <summary>Changing the clip stops the source, as in Unity.</summary>
		public AudioClip clip { get { return clipValue; } set { if (value != clipValue) { playing = false; paused = false; } clipValue = value; } }

		float Now { get { return Time.unscaledTime; } }

		float ClipSeconds { get { return clipValue != null && pitch != 0 ? clipValue.length / Mathf.Abs(pitch) : float.PositiveInfinity; } }

		bool ClipPlaying
		{
			get
			{
				if (!playing || paused || clipValue == null) return false;
				return loop || Now - startedAt < ClipSeconds - 1e-4f;
			}
		}

		public bool isPlaying { get { return ClipPlaying || (!paused && Now < oneShotsEnd - 1e-4f); } }

		/// <summary>The playback position in seconds of the clip.</summary>
		public float time
		{
			get
			{
				if (clipValue == null) return 0f;
				if (paused) return pausedPosition;
				if (!ClipPlaying) return 0f;
				float t = (Now - startedAt) * Mathf.Abs(pitch);
				return clipValue.length > 0 ? t % clipValue.length : 0f;
			}
			set
			{
				if (paused) pausedPosition = value;
				else startedAt = Now - value / (pitch != 0 ? Mathf.Abs(pitch) : 1f);
			}
		}

		public int timeSamples { get { return clipValue != null ? (int)(time * clipValue.frequency) : 0; } set { if (clipValue != null) time = (float)value / clipValue.frequency; } }

		public void Play()
		{
			if (clipValue == null) return;
			playing = true;
			paused = false;
			startedAt = Now;
		}

		public void Play(ulong delay) { PlayDelayed(delay / 44100f); }

		public void PlayDelayed(float delay)
		{
			if (clipValue == null) return;
			playing = true;
			paused = false;
			startedAt = Now + Mathf.Max(0f, delay);
		}

		public void PlayScheduled(double time) { PlayDelayed((float)(time - AudioSettings.dspTime)); }

		public void Stop() { playing = false; paused = false; oneShotsEnd = float.NegativeInfinity; }

		public void Pause()
		{
			if (!ClipPlaying) return;
			pausedPosition = time;
			paused = true;
		}

		public void UnPause()
		{
			if (!paused) return;
			paused = false;
			startedAt = Now - pausedPosition / (pitch != 0 ? Mathf.Abs(pitch) : 1f);
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			float end = Now + (pitch != 0 ? clip.length / Mathf.Abs(pitch) : clip.length);
			if (end > oneShotsEnd) oneShotsEnd = end;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

		/// <summary>As in Unity: a "One shot audio" object at that point that plays the clip and is destroyed after it.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = go.AddComponent<AudioSource>();
			s.clip = clip;
			s.spatialBlend = 1f;
			s.volume = volume;
			s.Play();
			Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public static class AudioSettings
	{
		public static double dspTime { get { return Time.unscaledTime; } }
		public static int outputSampleRate { get { return 44100; } }
	}
}
