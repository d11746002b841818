using UnityEngine;

namespace RalbeVex.Public
{
	/// <summary>
	/// Music and sound effects through two AudioSources on the object "AY_AudioMgr". Clips are
	/// Resources/Audio/&lt;name&gt;. soundMute and soundVolume touch sound effects only.
	/// </summary>
	public static class AY_AudioMgr
	{
		private const string AUDIO_PATH = "Audio/";

		private static AudioSource s_Music;
		private static AudioSource s_Sound;

		// Created on first use when Init was not called.
		private static AudioSource music { get { Init(); return s_Music; } }
		private static AudioSource sound { get { Init(); return s_Sound; } }

		/// <summary>
		/// Creates the audio sources once; later calls do nothing.
		/// </summary>
		public static void Init()
		{
			if (s_Music != null)
			{
				return;
			}
			GameObject go = new GameObject("AY_AudioMgr");
			Object.DontDestroyOnLoad(go);
			s_Music = go.AddComponent<AudioSource>();
			s_Sound = go.AddComponent<AudioSource>();
		}

		public static float musicVolume
		{
			get { return music.volume; }
			set { music.volume = value; }
		}

		public static float soundVolume
		{
			get { return sound.volume; }
			set { sound.volume = value; }
		}

		public static bool soundMute
		{
			get { return sound.mute; }
			set { sound.mute = value; }
		}

		public static void PlayMusic(string name, bool loop)
		{
			AY_Debug.Log("AY_AudioMgr: play music " + name);
			music.clip = Resources.Load<AudioClip>(AUDIO_PATH + name);
			music.loop = loop;
			music.Play();
		}

		public static void StopMusic()
		{
			AY_Debug.Log("AY_AudioMgr: stop music");
			music.Stop();
		}

		public static void PauseMusic()
		{
			AY_Debug.Log("AY_AudioMgr: pause music");
			music.Pause();
		}

		public static void ResumeMusic()
		{
			AY_Debug.Log("AY_AudioMgr: resume music");
			music.UnPause();
		}

		/// <summary>
		/// A short effect; several may overlap.
		/// </summary>
		public static void PlaySound(string name)
		{
			AY_Debug.Log("AY_AudioMgr: play sound " + name + (sound.mute ? " (muted)" : ""));
			sound.PlayOneShot(Resources.Load<AudioClip>(AUDIO_PATH + name));
		}

		public static void PlaySoundByUnity(string name)
		{
			PlaySound(name);
		}

		/// <summary>
		/// A long effect: it replaces the one playing.
		/// </summary>
		public static void PlayLongSound(string name)
		{
			AY_Debug.Log("AY_AudioMgr: play long sound " + name);
			sound.clip = Resources.Load<AudioClip>(AUDIO_PATH + name);
			sound.Play();
		}

		/// <summary>
		/// Stops every sound effect (music keeps playing).
		/// </summary>
		public static void StopSound()
		{
			AY_Debug.Log("AY_AudioMgr: stop sound");
			sound.Stop();
		}
	}
}
