/*
 * Holds shared menu GUI references and scales a background texture to cover the whole screen while
 * keeping its aspect.
 */
using UnityEngine;

public class BaseGUI : MonoBehaviour
{
	public GUITexture background;
	public Font[] fonts;
	
	public GUITexture statusForm;
	public GUITexture statusFormXpBar;
	public GUIText statusFormMoney;
	public float statusFormHorizontalPadding;
	public float statusFormVerticalPadding;
	
	/// <summary>
	/// Scales the background to cover the whole screen, keeping the texture's aspect, centred.
	/// </summary>
	protected void CalcBackgroundRect()
	{
		float textureRatio = (float)background.texture.width / (float)background.texture.height;
		float screenRatio = (float)Screen.width / (float)Screen.height;
		
		// When the screen is narrower than the texture, the height fills the screen and the sides
		// are cropped: a 1024x512 texture on 800x600 scales by 600/512, giving width 1200 and x
		// offset -200.
		if (screenRatio < textureRatio)
		{
			float scale = Screen.height / (float)background.texture.height;
			float width = scale * background.texture.width;
			background.pixelInset = new Rect(-(width - Screen.width) / 2, 0, width, Screen.height);
		}
		else
		{
			float scale = Screen.width / (float)background.texture.width;
			float height = scale * background.texture.height;
			background.pixelInset = new Rect(0, -(height - Screen.height) / 2, Screen.width, height);
		}
	}
}
