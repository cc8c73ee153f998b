// Stand-in for the Unity engine (headless): the old iPhoneInput API, mirroring Input's touches.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Only Began is named, unlike Unity's iPhoneTouchPhase, so other cast phases have no name.
	/// </summary>
	public enum iPhoneTouchPhase
	{
		Began = 0
	}

	public struct iPhoneTouch
	{
		internal Touch m_Touch;

		public Vector2 position
		{
			get { return m_Touch.position; }
		}

		public Vector2 deltaPosition
		{
			get { return m_Touch.deltaPosition; }
		}

		public iPhoneTouchPhase phase
		{
			get { return (iPhoneTouchPhase)m_Touch.phase; }
		}
	}

	public class iPhoneInput
	{
		public static int touchCount
		{
			get { return Input.touchCount; }
		}

		public static iPhoneTouch GetTouch(int index)
		{
			iPhoneTouch t = new iPhoneTouch();
			t.m_Touch = Input.GetTouch(index);
			return t;
		}
	}
}
