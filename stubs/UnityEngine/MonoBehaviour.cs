// Stand-in for the Unity engine (headless): MonoBehaviour, the base of the game's scripts.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NoCopy] internal bool awoken;
		[NoCopy] internal bool started;

		public MonoBehaviour()
		{
		}

		/// <summary>
		/// Starts false here, unlike Unity, where it starts true.
		/// </summary>
		public bool useGUILayout { get; set; }

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvokes(this);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvokes(this, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
