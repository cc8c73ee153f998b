/*
 * Shows a two-stage splash before the main menu. On Android it first starts the plugin session
 * through AndroidFlurryController. On screens narrower than 600 pixels, it halves both logo
 * insets. It then fades in, and after half of showtime fades out into ShowLogo. ShowLogo hides
 * zalrizo, shows zalroro and fades in again, and End fades out into GameManager.MainMenu after the
 * second half.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	public int showtime;
	public GUITexture zalroro;
	public GUITexture zalrizo;

	void Start()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidFlurryController.initAndroidPlugin();
			AndroidFlurryController.StartSession();
		}
		
		if (Screen.width < 600)
		{
			Rect gguipos = zalroro.pixelInset;
			// Example: an inset of (100, 40, 256, 128) becomes (50, 20, 128, 64), so position and
			// size shrink together.
			gguipos = new Rect(gguipos.x*0.5f, gguipos.y*0.5f, gguipos.width*0.5f, gguipos.height*0.5f);
			zalroro.pixelInset = gguipos;
			gguipos = zalrizo.pixelInset;
			gguipos = new Rect(gguipos.x*0.5f, gguipos.y*0.5f, gguipos.width*0.5f, gguipos.height*0.5f);
			zalrizo.pixelInset = gguipos;
		}
		
		if(Darkness.instance != null)
		Darkness.instance.FadeIn(null);
		
		// showtime is split evenly between the two logos; for 4 each one gets 2 seconds before its
		// fade-out starts.
		Invoke("Next", showtime*0.5f);
	}

	void Next()
	{
		Darkness.instance.FadeOut(new Callback(ShowLogo));
	}

	private void ShowLogo()
	{
		zalrizo.enabled = false;
		zalroro.enabled = true;
		Darkness.instance.FadeIn(null);
		Invoke("End", showtime*0.5f);
	}

	void End()
	{
		Darkness.instance.FadeOut(new Callback(GameManager.MainMenu));
	}
}
