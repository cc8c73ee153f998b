// Stand-in for the Unity engine (headless): Transform, the position, rotation and scale hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps local position, rotation and scale and derives world values by walking up the parents.
	/// lossyScale is the per-axis product of the parent scales, so under a rotated, unevenly scaled
	/// parent it and TransformPoint can differ from Unity's matrix-based results.
	/// </summary>
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component
	{
		internal Vector3 localPos = Vector3.zero;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = new Vector3(1f, 1f, 1f);
		[NoCopy] internal Transform parentTransform;
		[NoCopy] internal List<Transform> children = new List<Transform>();

		internal Transform Root()
		{
			Transform t = this;
			while (t.parentTransform != null)
				t = t.parentTransform;
			return t;
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform value, bool keepWorld)
		{
			if (value == parentTransform)
				return;
			for (Transform t = value; t != null; t = t.parentTransform)
				if (t == this)
					return;
			Vector3 p = position;
			Quaternion r = rotation;
			Vector3 s = lossyScale;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
			if (keepWorld)
			{
				rotation = r;
				position = p;
				Vector3 ps = value != null ? value.lossyScale : new Vector3(1f, 1f, 1f);
				localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
					return localPos;
				return parentTransform.TransformPoint(localPos);
			}
			set
			{
				if (parentTransform == null)
				{
					localPos = value;
					return;
				}
				Vector3 d = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				Vector3 s = parentTransform.lossyScale;
				localPos = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 lossyScale
		{
			get
			{
				if (parentTransform == null)
					return localScl;
				return Vector3.Scale(parentTransform.lossyScale, localScl);
			}
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(p, lossyScale);
		}

		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			if (relativeTo == Space.World)
				position = position + new Vector3(x, y, z);
			else
				Translate(x, y, z);
		}

		public void LookAt(Transform target)
		{
			Vector3 dir = target.position - position;
			if (dir.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(dir);
		}
	}
}
