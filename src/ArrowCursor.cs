/*
 * Shows or hides this object's GUI texture and renderer, whichever it has, through the static
 * instance set in Awake.
 */
using UnityEngine;

public class ArrowCursor : MonoBehaviour
{
	public static ArrowCursor instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public void ShowArrow(bool show)
	{
		if(guiTexture)
		{
			guiTexture.enabled = show;
		}
		if(renderer)
		{
			renderer.enabled = show;
		}
	}
}
