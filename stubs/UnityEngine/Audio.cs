// Stand-in for the Unity engine (headless): AudioClip and AudioSource (silent; what plays is logged).
using System;
using System.Globalization;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>
		/// Clips not made by Create last one second, whereas a Unity clip reports its real
		/// duration.
		/// </summary>
		float m_length = 1f;

		internal AudioClip()
		{
		}

		public float length
		{
			get { return m_length; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.m_length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return c;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		float m_volume = 1f;
		AudioClip m_clip;
		bool m_playing;
		float m_started;
		float m_pausedAt = -1f;

		public float volume
		{
			get { return m_volume; }
			set { m_volume = Mathf.Clamp01(value); }
		}

		public AudioClip clip
		{
			get { return m_clip; }
			set { m_clip = value; }
		}

		public bool isPlaying
		{
			get
			{
				if (m_playing && (object)m_clip != null && Time.realtimeSinceStartup - m_started >= m_clip.length)
				{
					m_playing = false;
				}
				return m_playing;
			}
		}

		static string Vol(float v)
		{
			return v.ToString("0.##", CultureInfo.InvariantCulture);
		}

		public void Play()
		{
			if ((object)m_clip == null)
			{
				return;
			}
			float offset = m_pausedAt >= 0f ? m_pausedAt : 0f;
			m_pausedAt = -1f;
			m_started = Time.realtimeSinceStartup - offset;
			m_playing = true;
			Host.Log("play " + m_clip.name + " vol " + Vol(m_volume));
		}

		public void Stop()
		{
			m_pausedAt = -1f;
			if ((object)m_clip == null)
			{
				return;
			}
			m_playing = false;
			Host.Log("stop " + m_clip.name);
		}

		public void Pause()
		{
			if ((object)m_clip == null)
			{
				return;
			}
			if (isPlaying)
			{
				m_pausedAt = Time.realtimeSinceStartup - m_started;
			}
			m_playing = false;
			Host.Log("pause " + m_clip.name);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if ((object)clip == null)
			{
				return;
			}
			// Only logs, whereas Unity actually plays the clip.
			Host.Log("oneshot " + clip.name + " vol " + Vol(m_volume * volumeScale));
		}
	}
}
