// Stand-in for the Unity engine (headless): Material (named colours only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		[NoCopy] internal Renderer m_owner;

		public Material()
		{
		}

		/// <summary>
		/// Copies the name and colours only; Unity's copy also takes the shader.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			m_colors = new Dictionary<string, Color>(source.m_colors);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color color)
		{
			m_colors[propertyName] = color;
		}
	}
}
