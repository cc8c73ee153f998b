// Stand-in for the Unity engine (headless): Rigidbody (no simulation).
using System;

namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
	}
}
