/*
 * At Awake, scales every active GUITexture by screen height over 320, capped at 2. Only when that
 * factor reaches 2 does it switch every GUIText to the retina font and double its offset.
 */
using UnityEngine;

public class GuiRatioFixer : MonoBehaviour {
	
	public Font normalFont;
	public Font retinaFont;
	
	float percenty;
	
	void Awake(){
		percenty = Screen.height/320f;
		percenty = Mathf.Clamp(percenty, 0f, 2f);
		
		GUITexture[] guiTextures = FindObjectsOfType(typeof(GUITexture)) as GUITexture[];
		foreach(GUITexture guiTexture in guiTextures){
			AdjustResolution(guiTexture);	
		}
		GUIText[] guiTexts = FindObjectsOfType(typeof(GUIText)) as GUIText[];
		foreach(GUIText guiText in guiTexts){
			ApplyFont(guiText);	
		}
	}
	
	private void AdjustResolution(GUITexture obj){
		float percent = percenty;//base resolution
		obj.pixelInset = new Rect(obj.pixelInset.x * percent, obj.pixelInset.y * percent, 
		obj.pixelInset.width * percent, obj.pixelInset.height * percent);		
	}
	
	private void ApplyFont(GUIText text){
		// For example, a height of 480 gives 1.5, so textures grow by half and fonts stay
		// unchanged.
		if(percenty < 2) return;
		
		text.font = retinaFont;
		text.pixelOffset*=2;
		
	}
}
