// Stand-in for the Unity engine (headless): Camera projection (screen pixels, origin bottom left).
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float m_fieldOfView = 60f;
		bool m_orthographic;
		float m_orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public float fieldOfView
		{
			get { return m_fieldOfView; }
			set { m_fieldOfView = value; }
		}

		public bool orthographic
		{
			get { return m_orthographic; }
			set { m_orthographic = value; }
		}

		public float orthographicSize
		{
			get { return m_orthographicSize; }
			set { m_orthographicSize = value; }
		}

		public float aspect
		{
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		float HalfHeightAt1
		{
			get { return (float)Math.Tan(m_fieldOfView * Math.PI / 360.0); }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 p = Quaternion.Inverse(t.rotation) * (position - t.position);
			float hh = m_orthographic ? m_orthographicSize : HalfHeightAt1 * p.z;
			if (hh == 0f)
			{
				hh = 1e-6f;
			}
			float nx = p.x / (hh * aspect);
			float ny = p.y / hh;
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Transform t = transform;
			float nx = Screen.width > 0 ? position.x * 2f / Screen.width - 1f : 0f;
			float ny = Screen.height > 0 ? position.y * 2f / Screen.height - 1f : 0f;
			Quaternion rot = t.rotation;
			if (m_orthographic)
			{
				// An orthographic ray ignores the screen point and always points straight ahead,
				// whereas Unity moves the ray's origin to that point on the view.
				return new Ray(rot * Vector3.forward);
			}
			float hh = HalfHeightAt1;
			Vector3 dir = new Vector3(nx * hh * aspect, ny * hh, 1f);
			return new Ray(rot * dir);
		}
	}
}
