using UnityEngine;

public class SpriteComponent : MonoBehaviour
{
	public int width;
	public int height;
	public int uvX;
	public int uvY;
	
	private Color spriteColor = Color.white;
	private Sprite quad;
	private bool isInited;
	
	public Color color
	{
		get
		{
			return spriteColor;
		}
		set
		{
			spriteColor = value;
			sprite.SetColor(value);
		}
	}
	
	public bool inited
	{
		get
		{
			return isInited;
		}
	}
	
	public Sprite sprite
	{
		get
		{
			if (quad == null)
				quad = new Sprite(transform);
			return quad;
		}
	}
	
	void Start()
	{
		if (!isInited)
			Init();
	}
	
	/// <summary>
	/// Applies size, atlas position and colour to the sprite and places it; a pooled icon gets
	/// this again each time it is reused.
	/// </summary>
	public void Init()
	{
		Sprite s = sprite;
		s.width = width;
		s.height = height;
		s.uvX = uvX;
		s.uvY = uvY;
		s.SetColor(spriteColor);
		s.Transform();
		isInited = true;
	}
}
