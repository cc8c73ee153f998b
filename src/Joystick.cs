using UnityEngine;

/// <summary>
/// position is the offset of the touch that began on this GUITexture from the area's centre, in
/// half sizes of the area (-1..1), and zero when no touch holds it.
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class Joystick : MonoBehaviour
{
	[HideInInspector]
	public Vector2 position;
	
	private int fingerId = -1;
	private GUITexture area;
	
	void Awake()
	{
		area = guiTexture;
	}
	
	void Update()
	{
		bool held = false;
		foreach(Touch touch in Input.touches)
		{
			if(fingerId < 0 && touch.phase == TouchPhase.Began && area.HitTest(touch.position))
			{
				fingerId = touch.fingerId;
			}
			if(touch.fingerId == fingerId && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				held = true;
				position = Offset(touch.position);
			}
		}
		if(!held)
		{
			fingerId = -1;
			position = Vector2.zero;
		}
	}
	
	void OnDisable()
	{
		fingerId = -1;
		position = Vector2.zero;
	}
	
	Vector2 Offset(Vector2 touch)
	{
		Rect rect = ScreenRect();
		float halfWidth = rect.width * 0.5f;
		float halfHeight = rect.height * 0.5f;
		if(halfWidth <= 0 || halfHeight <= 0)
		{
			return Vector2.zero;
		}
		return new Vector2(
			Mathf.Clamp((touch.x - rect.x - halfWidth) / halfWidth, -1f, 1f),
			Mathf.Clamp((touch.y - rect.y - halfHeight) / halfHeight, -1f, 1f));
	}
	
	/// <summary>
	/// The area in screen pixels as Unity places a GUITexture: the pixel inset from the position,
	/// widened by the scale around it.
	/// </summary>
	Rect ScreenRect()
	{
		Vector3 pos = transform.position;
		Vector3 scale = transform.localScale;
		Rect inset = area.pixelInset;
		float w = Screen.width * scale.x;
		float h = Screen.height * scale.y;
		return new Rect(
			pos.x * Screen.width + inset.x - w * 0.5f,
			pos.y * Screen.height + inset.y - h * 0.5f,
			inset.width + w,
			inset.height + h);
	}
}
