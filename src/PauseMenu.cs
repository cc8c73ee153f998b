/*
 * Draws the pause overlay and its quit, replay and resume buttons, switched on and off by the
 * "Pause" event. Start sizes every rectangle from the current screen against a 960x640 layout and
 * then disables the component, so OnGUI runs only after Pause receives true. Quit and replay each
 * restore normal time, block further pausing, play the button's zoom animation and start a fade
 * with GameManager.SelectLevel or GameManager.ReplayScene as its callback; resume calls
 * Game.instance.PauseGame.
 */
using UnityEngine;
using System.Collections;

public sealed class PauseMenu : MonoBehaviour
{
	public static PauseMenu instance;
	public Texture darknessTexture;
	public Texture quit;
	public Texture replay;
	public Texture resume;
	public Vector2 pos;
	public string[] tasks;
	public GameObject hud;
	public Camera guiCamera;
	public Font font;
	public Font fontRetina;
	public int levelNumber;

	private Rect levelRect;
	private Rect task1Rect;
	private Rect task2Rect;
	private Rect task3Rect;

	private Rect levelRectShadow;
	private Rect task1RectShadow;
	private Rect task2RectShadow;
	private Rect task3RectShadow;

	private MyRect q;
	private MyRect rep;
	private MyRect res;

	private Darkness darkness;

	private Vector2 resolution;
	private Vector2 percent;

	private GUIText[] texts;
	private GUITexture[] textures;
	
	void Awake()
	{
		instance = this;
		// Pause is what turns the component back on, so the listener is added here, before Start
		// disables it, and removed in OnDestroy.
		EventManager.AddListener("Pause", Pause);

		useGUILayout = false;
	}
	
	// Use this for initialization
	void Start ()
	{
		useGUILayout = false;

		resolution = new Vector2(Screen.width, Screen.height);
		// Scale factors against a 960x640 reference; on a 480x320 screen both are 0.5, so button
		// textures draw at half their pixel size.
		percent = new Vector2(resolution.x / 960, resolution.y / 640);
		pos.x = resolution.x * 0.0625f;
		// The Inspector value of pos.y is read on a 960 scale of the screen height: 480 becomes
		// 320 on a 640-high screen.
		pos.y = resolution.y * pos.y / 960;

		// The title row sits at 10/320 of the height and is 40/480 tall; each task row lies a
		// further 50/480 down. At 640 high: y = 20, height about 53, step about 67.
		levelRect = new Rect(0, resolution.y * 10 / 320, resolution.x, resolution.y * 40 / 480);
		float offset = resolution.y * 50 / 480;
		task1Rect = levelRect;
		task1Rect.y += offset;
		task2Rect = task1Rect;
		task2Rect.y += offset;
		task3Rect = task2Rect;
		task3Rect.y += offset;

		// Shadow rows are 2 pixels to the right and 46/480 tall; PrintTasks draws them in black
		// under the white text.
		levelRectShadow = new Rect(2, resolution.y * 10 / 320, resolution.x, resolution.y * 46 / 480);
		task1RectShadow = levelRectShadow;
		task1RectShadow.y += offset;
		task2RectShadow = task1RectShadow;
		task2RectShadow.y += offset;
		task3RectShadow = task2RectShadow;
		task3RectShadow.y += offset;

		// The buttons share one row at 6.25%, 37.5% and 68.25% of the width, each sized from its
		// texture times percent.
		q = new MyRect{rect = new Rect(pos.x, pos.y, quit.width * percent.x, quit.height * percent.y)};
		rep = new MyRect{rect = new Rect(pos.x + resolution.x * 0.3125f, pos.y, replay.width * percent.x, replay.height * percent.y)};
		res = new MyRect{rect = new Rect(pos.x + resolution.x * 0.62f, pos.y, resume.width * percent.x, resume.height * percent.y)};

		darkness = Darkness.instance;

		// OnGUI stays off until the Pause event enables the component.
		enabled = false;
		
		texts = gameObject.GetComponentsInChildren<GUIText>();
		textures = gameObject.GetComponentsInChildren<GUITexture>();
	}
	
	void OnGUI()
	{
		// Taps are ignored while more than one finger is down, so a multi-touch gesture cannot
		// press a button.
		bool isMultiTouch = Input.touchCount > 1;
		GUI.DrawTexture(new Rect(0, 0, resolution.x, resolution.y), darknessTexture);
		// Quit and replay also require darkness.isFaded; resume only needs a single touch.
		if (MainMenu.Button(q.rect, quit) && darkness.isFaded && !isMultiTouch)
		{
			EventManager.Invoke("Quit");
			Game.allowPause = false;
			// Time.deltaTime follows timeScale, so restoring 1 lets TapZoomIn advance after the
			// pause.
			Time.timeScale = 1.0f;
			StartCoroutine(TapZoomIn(q));
			EventManager.Invoke("FreezGame", true);
            EncryptedPlayerPrefs.SetInt("TheGameWasInited", 1);
			darkness.FadeOut(GameManager.SelectLevel);
		}

		if (MainMenu.Button(rep.rect, replay) && darkness.isFaded && !isMultiTouch)
		{
			Time.timeScale = 1.0f;
			Game.allowPause = false;
			EventManager.Invoke("Quit");
			StartCoroutine(TapZoomIn(rep));
			darkness.FadeOut(GameManager.ReplayScene);
		}

		if (MainMenu.Button(res.rect, resume) && !isMultiTouch)
		{
			Game.instance.PauseGame();
		}
	}

	private void PrintTasks()
	{
		Font tmp = GUI.skin.font;
		GUI.skin.font = (resolution.x > 500) ? fontRetina : font;

		GUIStyle style = GUI.skin.GetStyle("Label");
		style.alignment = TextAnchor.MiddleCenter;

		GUI.contentColor = Color.black;
		GUI.Label(levelRectShadow, "Level " + levelNumber);
		GUI.Label(task1RectShadow, "1. " + tasks[0]);
		GUI.Label(task2RectShadow, "2. " + tasks[1]);
		GUI.Label(task3RectShadow, "3. " + tasks[2]);

		GUI.contentColor = Color.white;
		GUI.Label(levelRect, "Level " + levelNumber);
		GUI.Label(task1Rect, "1. " + tasks[0]);
		GUI.Label(task2Rect, "2. " + tasks[1]);
		GUI.Label(task3Rect, "3. " + tasks[2]);

		GUI.skin.font = tmp;
	}

	private void Pause(object isPause)
	{
		// The event argument must be a boxed bool; the GUI camera is off while the menu shows and
		// back on when it hides.
		enabled = (bool)isPause;
		guiCamera.enabled = !enabled;
	}

	public static IEnumerator TapZoomIn(MyRect curentRect, float length = 20f)
	{
		// A rect already animating is left alone, so repeated taps do not stack coroutines on it.
		if (curentRect.isZooming)
			yield break;
		curentRect.isZooming = true;
		Rect startRect = curentRect.rect;
		float t = 0;
		while (t <= 1)
		{
			// The size starts length pixels larger and shrinks back toward the original while x
			// and y shift by half the extra, keeping the centre fixed: a 100-wide button starts
			// 120 wide with x moved 10 left.
			curentRect.rect.width  = startRect.width  + Mathf.Lerp(length, 0, t);
			curentRect.rect.height = startRect.height + Mathf.Lerp(length, 0, t);
			curentRect.rect.x = startRect.x - (curentRect.rect.width - startRect.width) * 0.5f;
			curentRect.rect.y = startRect.y - (curentRect.rect.height - startRect.height) * 0.5f;
			
			// Rising 4 per scaled second, the animation lasts about a quarter of a second.
			t += Time.deltaTime * 4;
			yield return null;
		}
		curentRect.isZooming = false;
	}
	
	void OnDestroy()
	{
		EventManager.RemoveListener("Pause", Pause);
	}
}
