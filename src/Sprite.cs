using UnityEngine;

/// <summary>
/// A textured quad cut from an atlas at (uvX, uvY) with the given size, drawn at the pose taken
/// from its owner's transform by Transform().
/// </summary>
public class Sprite
{
	public bool hidden = true;
	public Color color = Color.white;
	
	public int width;
	public int height;
	public int uvX;
	public int uvY;
	
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 scale = new Vector3(1, 1, 1);
	
	private UnityEngine.Transform owner;
	
	public Sprite(UnityEngine.Transform owner)
	{
		this.owner = owner;
	}
	
	public void SetColor(Color c)
	{
		color = c;
	}
	
	public void Transform()
	{
		position = owner.position;
		rotation = owner.rotation;
		scale = owner.lossyScale;
	}
}
