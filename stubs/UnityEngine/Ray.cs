// Stand-in for the Unity engine (headless): Ray.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_direction;

		public Ray(Vector3 direction)
		{
			m_direction = direction.normalized;
		}

		public Vector3 direction
		{
			get { return m_direction; }
		}
	}
}
