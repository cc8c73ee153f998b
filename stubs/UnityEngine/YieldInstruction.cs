// Stand-in for the Unity engine (headless): what a coroutine may yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// AsyncOperation lacks Unity's isDone and progress; Coroutine keeps the host's run state over
	/// a stack of enumerators.
	/// </summary>
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { None, Frame, Seconds, EndOfFrame, Routine }

		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Wait wait;
		internal int waitFrame;
		internal double until;
		internal Coroutine waitingFor;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}
}
