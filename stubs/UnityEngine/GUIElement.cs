// Stand-in for the Unity engine (headless): screen-space GUI elements placed by transform.position (0..1 of the screen).
using System;

namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		internal virtual Rect ScreenRect()
		{
			return new Rect(0f, 0f, 0f, 0f);
		}

		internal virtual ShownItem Shown()
		{
			return null;
		}

		internal static Rect ToGui(Rect screen)
		{
			return new Rect(screen.x, Screen.height - screen.y - screen.height, screen.width, screen.height);
		}

		public bool HitTest(Vector3 screenPosition)
		{
			return ScreenRect().Contains(new Vector2(screenPosition.x, screenPosition.y));
		}
	}

	public sealed class GUITexture : GUIElement
	{
		Color m_Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		Texture m_Texture;
		Rect m_PixelInset;

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}

		public Rect pixelInset
		{
			get { return m_PixelInset; }
			set { m_PixelInset = value; }
		}

		internal override Rect ScreenRect()
		{
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			float w = Screen.width;
			float h = Screen.height;
			Rect r = new Rect(p.x * w + m_PixelInset.x, p.y * h + m_PixelInset.y, m_PixelInset.width, m_PixelInset.height);
			if (s.x != 0f)
			{
				r.width += s.x * w;
				r.x -= s.x * w / 2f;
			}
			if (s.y != 0f)
			{
				r.height += s.y * h;
				r.y -= s.y * h / 2f;
			}
			return r;
		}

		internal override ShownItem Shown()
		{
			if (m_Texture == null)
				return null;
			ShownItem item = new ShownItem();
			item.kind = "guitexture";
			item.name = m_Texture.name;
			item.rect = ToGui(ScreenRect());
			item.alpha = Math.Min(1f, m_Color.a * 2f);
			return item;
		}
	}

	public sealed class GUIText : GUIElement
	{
		string m_Text = "";
		Material m_Material;
		Font m_Font;
		Vector2 m_PixelOffset;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public Material material
		{
			get { return m_Material != null ? m_Material : m_Font != null ? m_Font.material : null; }
			set { m_Material = value; }
		}

		public Font font
		{
			get { return m_Font; }
			set { m_Font = value; }
		}

		public Vector2 pixelOffset
		{
			get { return m_PixelOffset; }
			set { m_PixelOffset = value; }
		}

		Vector2 Anchor()
		{
			Vector3 p = transform.position;
			return new Vector2(p.x * Screen.width + m_PixelOffset.x, p.y * Screen.height + m_PixelOffset.y);
		}

		internal override Rect ScreenRect()
		{
			Vector2 a = Anchor();
			// Size is a fixed guess of 10 pixels a character by 20 high, hanging below the anchor,
			// so "Play" gives 40 by 20; Unity measures the text with its font.
			return new Rect(a.x, a.y - 20f, 10f * m_Text.Length, 20f);
		}

		internal override ShownItem Shown()
		{
			if (m_Text.Length == 0)
				return null;
			ShownItem item = new ShownItem();
			item.kind = "guitext";
			item.text = m_Text;
			item.rect = ToGui(ScreenRect());
			return item;
		}
	}
}
