/*
 * Draws a full-screen tinted texture and fades it between opaque and clear. FadeIn and FadeOut
 * stop any running fade and restart the Fade coroutine, which clears isFaded while it runs. When
 * it ends, Fade disables the component and fires the callback. Other screens read isFaded and can
 * call DrawDarkness from their own OnGUI.
 */
using UnityEngine;
using System.Collections;

public sealed class Darkness : MonoBehaviour {
	public static Darkness instance;
	
	public Texture _texture;
	public Color _color;
	
	public bool isFaded;
	
	Vector2 resolution;
	Vector2 percent;
	
	public float step = 0.02f;
	void Awake () {
		useGUILayout = false;
		instance = this;
		_color = Color.black;
		_color.a = 1;
		isFaded = true;
		resolution = new Vector2(Screen.width, Screen.height);
	}
	
	
	public void DrawDarkness(){
		Color c = GUI.color;
		GUI.color = _color;
		GUI.DrawTexture(new Rect(0, 0, resolution.x, resolution.y), _texture);
		GUI.color = c;
	}
	
	public void SetIsFaded(){
		isFaded = true;
	}
	
	/// <summary>
	/// Starts fully opaque and lowers alpha by 0.02 every 0.02 s, so it clears in about one second
	/// before the pause and callback.
	/// </summary>
	public void FadeIn(Callback callback = null, float pause = 0){
		_color.a = 1;
		StopAllCoroutines();
		isFaded = false;
		StartCoroutine(Fade(-step, callback, pause));
		
		enabled = true;
	}
	
	public void FadeOut(Callback callback = null, float pause = 0){
		_color.a = 0;
		StopAllCoroutines();
		isFaded = false;
		StartCoroutine(Fade(step, callback, pause));
		
		enabled = true;
	}
	
	/// <summary>
	/// After the loop, alpha is set to the exact end value because repeated float steps can
	/// overshoot 0 or 1.
	/// </summary>
	IEnumerator Fade(float step, Callback callback = null, float pause = 0){
		while(true){	
			_color.a += step;
			if((step<0)?(_color.a <= 0):(_color.a >= 1)){
				break;
			}
			yield return new WaitForSeconds(0.02f);
		}
		yield return new WaitForSeconds(pause);
		_color.a = (step < 0) ? 0 : 1;
		isFaded = true;
		enabled = false;
		if(callback != null){
			callback();
		}
	}
	
	public void Disable(){
		enabled = false;		
	}
	
	void OnGUI(){
		DrawDarkness();
	}
}
