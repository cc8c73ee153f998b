// Stand-in for the Unity engine (headless): RaycastHit.
using System;

namespace UnityEngine
{
	/// <summary>
	/// transform comes from the collider only; Unity's gives an attached rigidbody's transform
	/// first.
	/// </summary>
	public struct RaycastHit
	{
		internal Vector3 m_normal;
		internal float m_distance;
		internal Collider m_collider;

		public Vector3 normal
		{
			get { return m_normal; }
		}

		public float distance
		{
			get { return m_distance; }
		}

		public Transform transform
		{
			get { return m_collider != null ? m_collider.transform : null; }
		}
	}
}
