// Stand-in for the Unity engine (headless): Renderer and SkinnedMeshRenderer (materials only; nothing is drawn).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Nothing is drawn, and SkinnedMeshRenderer lacks Unity's sharedMesh and bones.
	/// </summary>
	public class Renderer : Component
	{
		bool m_enabled = true;
		Material m_sharedMaterial;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_sharedMaterial; }
			set { m_sharedMaterial = value; }
		}

		public Material material
		{
			get
			{
				if ((object)m_sharedMaterial == null)
				{
					return null;
				}
				if (!ReferenceEquals(m_sharedMaterial.m_owner, this))
				{
					Material m = new Material(m_sharedMaterial);
					m.name = m_sharedMaterial.name + " (Instance)";
					m.m_owner = this;
					m_sharedMaterial = m;
				}
				return m_sharedMaterial;
			}
			set { m_sharedMaterial = value; }
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}
}
