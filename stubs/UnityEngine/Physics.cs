// Stand-in for the Unity engine (headless): Physics queries and trigger messages over enabled sphere colliders.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		struct Pair : IEquatable<Pair>
		{
			public SphereCollider a;
			public SphereCollider b;

			public bool Equals(Pair other)
			{
				return ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b);
			}
		}

		static HashSet<Pair> s_touching = new HashSet<Pair>();

		static List<SphereCollider> Colliders(int layerMask)
		{
			List<SphereCollider> list = new List<SphereCollider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				// Only sphere colliders are seen by every query in this stub; Unity also tests
				// boxes, capsules, meshes and its other collider types.
				SphereCollider c = o as SphereCollider;
				if ((object)c != null && c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0)
				{
					list.Add(c);
				}
			}
			return list;
		}

		static bool Cast(Vector3 origin, float castRadius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0f)
			{
				return false;
			}
			bool found = false;
			foreach (SphereCollider c in Colliders(layerMask))
			{
				Vector3 center = c.WorldCenter;
				float r = c.WorldRadius;
				float reach = r + castRadius;
				Vector3 oc = origin - center;
				float cc = oc.sqrMagnitude - reach * reach;
				if (cc <= 0f)
				{
					continue;
				}
				float b = Vector3.Dot(oc, d);
				float disc = b * b - cc;
				if (b >= 0f || disc < 0f)
				{
					continue;
				}
				float t = -b - (float)Math.Sqrt(disc);
				if (t > distance || (found && t >= hitInfo.m_distance))
				{
					continue;
				}
				Vector3 n = (origin + d * t - center).normalized;
				hitInfo.m_distance = t;
				hitInfo.m_normal = n;
				hitInfo.m_collider = c;
				found = true;
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Cast(origin, 0f, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, 0f, direction, out hitInfo, distance, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, radius, direction, out hitInfo, distance, layerMask);
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			foreach (SphereCollider c in Colliders(layerMask))
			{
				float reach = c.WorldRadius + radius;
				if ((position - c.WorldCenter).sqrMagnitude <= reach * reach)
				{
					return true;
				}
			}
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> hits = new List<Collider>();
			foreach (SphereCollider c in Colliders(layerMask))
			{
				Vector3 center = c.WorldCenter;
				float r = c.WorldRadius;
				float dx = Math.Max(Math.Abs(position.x - center.x) - r, 0f);
				float dy = Math.Max(Math.Abs(position.y - center.y) - r, 0f);
				float dz = Math.Max(Math.Abs(position.z - center.z) - r, 0f);
				if (dx * dx + dy * dy + dz * dz <= radius * radius)
				{
					hits.Add(c);
				}
			}
			return hits.ToArray();
		}

		/// <summary>
		/// Trigger messages go to any overlapping pair with a trigger on either side, with no
		/// Rigidbody required, no layer collision matrix and no OnTriggerStay; Unity needs a
		/// Rigidbody on one of the two, skips layer pairs set to ignore each other, and sends
		/// OnTriggerStay each frame while they overlap.
		/// </summary>
		internal static void StepTriggers()
		{
			List<SphereCollider> all = Colliders(AllLayers);
			HashSet<object> live = new HashSet<object>(all, ReferenceEqualityComparer.Instance);
			HashSet<Pair> now = new HashSet<Pair>();
			List<Pair> entered = new List<Pair>();
			for (int i = 0; i < all.Count; i++)
			{
				SphereCollider a = all[i];
				Vector3 ca = a.WorldCenter;
				float ra = a.WorldRadius;
				for (int j = i + 1; j < all.Count; j++)
				{
					SphereCollider b = all[j];
					if (!a.isTrigger && !b.isTrigger || ReferenceEquals(a.gameObject, b.gameObject))
					{
						continue;
					}
					float reach = ra + b.WorldRadius;
					if ((ca - b.WorldCenter).sqrMagnitude >= reach * reach)
					{
						continue;
					}
					Pair p = new Pair();
					p.a = a;
					p.b = b;
					now.Add(p);
					if (!s_touching.Contains(p))
					{
						entered.Add(p);
					}
				}
			}
			List<Pair> exited = new List<Pair>();
			foreach (Pair p in s_touching)
			{
				if (!now.Contains(p) && live.Contains(p.a) && live.Contains(p.b))
				{
					exited.Add(p);
				}
			}
			s_touching = now;
			foreach (Pair p in exited)
			{
				Engine.Send(p.a.gameObject, "OnTriggerExit", p.b);
				Engine.Send(p.b.gameObject, "OnTriggerExit", p.a);
			}
			foreach (Pair p in entered)
			{
				Engine.Send(p.a.gameObject, "OnTriggerEnter", p.b);
				Engine.Send(p.b.gameObject, "OnTriggerEnter", p.a);
			}
		}
	}
}
