// Stand-in for the Unity engine (headless): Collider and SphereCollider.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_enabled = true;
		bool m_isTrigger;

		/// <summary>
		/// No destroyed check: Unity throws MissingReferenceException on a destroyed collider, this
		/// stub doesn't.
		/// </summary>
		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_isTrigger; }
			set { m_isTrigger = value; }
		}
	}

	public sealed class SphereCollider : Collider
	{
		Vector3 m_center;
		float m_radius = 0.5f;

		public Vector3 center
		{
			get { return m_center; }
			set { m_center = value; }
		}

		public float radius
		{
			get { return m_radius; }
			set { m_radius = value; }
		}

		internal Vector3 WorldCenter
		{
			get
			{
				Transform t = transform;
				return t.position + t.rotation * Vector3.Scale(m_center, t.lossyScale);
			}
		}

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return m_radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}
}
