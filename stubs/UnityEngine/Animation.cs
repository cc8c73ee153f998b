// Stand-in for the Unity engine (headless): Animation and AnimationState (named states; nothing is sampled).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		string m_name;
		float m_length;
		float m_speed = 1f;
		float m_time;

		internal AnimationState(string name, float length)
		{
			m_name = name;
			m_length = length;
		}

		public string name
		{
			get { return m_name; }
		}

		public float length
		{
			get { return m_length; }
		}

		public float speed
		{
			get { return m_speed; }
			set { m_speed = value; }
		}

		public float time
		{
			get { return m_time; }
			set { m_time = value; }
		}
	}

	public sealed class Animation : Behaviour
	{
		List<AnimationState> m_states = new List<AnimationState>();
		string m_playing;

		public AnimationState AddState(string name, float length)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				s = new AnimationState(name, length);
				m_states.Add(s);
			}
			return s;
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_states)
				{
					if (s.name == name)
					{
						return s;
					}
				}
				return null;
			}
		}

		public bool IsPlaying(string name)
		{
			// Stays true until another state plays, whereas Unity turns false when a non-looping
			// clip ends.
			return m_playing != null && m_playing == name;
		}

		public bool Play(string animation)
		{
			if (this[animation] == null)
			{
				Host.Log("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			m_playing = animation;
			return true;
		}

		public void CrossFade(string animation)
		{
			// Switches at once with no blending, unlike Unity's timed crossfade.
			Play(animation);
		}
	}
}
