/*
 * Scales the GUITexture's inset position and size by screen width over a 480-pixel base, for
 * example doubling it on a 960-wide screen.
 */
using UnityEngine;
[RequireComponent(typeof(GUITexture))]
public class GUITextureButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {	
		AdjustResolution(guiTexture);
	}
	
	private static void AdjustResolution(GUITexture obj){
		float percent = Screen.width/480f;//base resolution
		obj.pixelInset = new Rect(obj.pixelInset.x * percent, obj.pixelInset.y * percent, 
		obj.pixelInset.width * percent, obj.pixelInset.height * percent);		
	}
}
