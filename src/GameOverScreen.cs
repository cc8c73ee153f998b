/*
 * Runs the game-over screen in immediate mode. Start lays out the button, quote-cloud, score and
 * share rectangles from the screen size, fades the overlay in and picks a random quote. OnGUI then
 * draws the background, handles the leaderboard, retry and quit buttons, prints the quote and
 * draws the overlay on top. Retry and quit fade the overlay out and pass the scene change as its
 * callback.
 */
using UnityEngine;

[System.Serializable]
public class Quote{
	public string text;
	public string author;
}

class GameOverScreen : MonoBehaviour {	
	public bool showAtCenter;
	public Texture background;
	public Texture leaders;	
	public Texture retry;	
	public Texture quit;
	public Texture cloud;	
	
	public Font font;
	public Font fontRetina;
	
	public Font textFont;
	public Font textFontRetina;
	
	public Texture twitterTexture;
	public Texture facebookTexture;
	
	/// <summary>
	/// Overwritten in Start, so any value set in the inspector is replaced.
	/// </summary>
	public Vector2 pos;
		
	public Quote[] quotes;
	
	Rect lead;
	Rect retr;
	Rect qui;
	Rect clo;
	
	Rect txtRect;
	Rect authorRect;
	Rect scoreTextRect;
	Rect scoreTextRectShadow;
	Rect scoreRect;
	
	Rect twitterRect;
	Rect facebookRect;
	
	Vector2 resolution;
	Vector2 percent;
	
	Darkness darkness;
	
	int quoteNumber;

	
	// Use this for initialization
	void Start () {		
		resolution = new Vector2(Screen.width, Screen.height);
		
		// Positions scale from a 480x320 layout and texture sizes from 960x640. On a 960x640
		// screen, pos is (40, 460), percent is (1, 1) and the retry button sits at x 342.
		pos.x = resolution.x*20/480;
		pos.y = resolution.y*230/320;
		percent = new Vector2(resolution.x/960, resolution.y/640);
	
		lead = new Rect(pos.x, pos.y, leaders.width*percent.x, leaders.height*percent.y);
		retr = new Rect(pos.x + resolution.x*151/480, pos.y, retry.width*percent.x, retry.height*percent.y);
		qui = new Rect(pos.x + resolution.x*302/480, pos.y, quit.width*percent.x, quit.height*percent.y);
		clo = new Rect(resolution.x*0.025f, resolution.y*0.025f, cloud.width*percent.x, cloud.height*percent.y);
		
		txtRect = new Rect(clo.x + resolution.x/60, clo.y - resolution.y/160, 
		clo.width - 28*percent.x, clo.height - 40*percent.y);
	
		authorRect = new Rect(clo.x + resolution.x/120, clo.y + resolution.y*29/160, 
		clo.width - 28*percent.x, clo.height);
				
		scoreTextRect = new Rect(resolution.x*64/480, resolution.y*47/160, 400*percent.x,100*percent.y);
		scoreTextRectShadow = new Rect(scoreTextRect.x - resolution.x*2/480, resolution.y*47/160, scoreTextRect.width,scoreTextRect.height);
		scoreRect = new Rect (scoreTextRect.x,scoreTextRect.y + resolution.y*19/160,scoreTextRect.width,scoreTextRect.height);
		
		twitterRect = new Rect(scoreTextRect.x + resolution.x*64/480, scoreTextRect.y + resolution.y*43/160, twitterTexture.width*percent.x, twitterTexture.height*percent.y);
		facebookRect = new Rect(twitterRect.x + resolution.x*40/480, twitterRect.y, facebookTexture.width*percent.x, facebookTexture.height*percent.y);
		
		darkness = Darkness.instance;
		if(darkness!=null)
		Darkness.instance.FadeIn();
		
		// Random.Range with ints excludes the upper bound, so the index runs from 0 to Length-1.
		// With no quotes the index is 0, and ShowText returns before using it.
		quoteNumber = Random.Range(0, quotes.Length);
		
		useGUILayout = false;
	}
	
	void OnGUI () {
		GUI.depth = 0;
		GUI.DrawTexture(new Rect(0,0,resolution.x, resolution.y+4), background);
						
		GUI.DrawTexture(clo, cloud);
		if(Screen.width > 500){
			GUI.skin.font = fontRetina;
		}else{
			GUI.skin.font = font;
		}
		// The shared Label style is changed in place, so its alignment is set again before each
		// use.
		GUIStyle l = GUI.skin.GetStyle("Label");
		l.alignment = TextAnchor.MiddleCenter;		
		
		GUI.contentColor = Color.black;
		GUI.contentColor = Color.white;
		string scor = GameManager.scores.ToString();
		Rect _scoreRect = new Rect (scoreRect.x - resolution.x*2/480,scoreRect.y+resolution.y*2/160,scoreRect.width,scoreRect.height);
		GUI.contentColor = Color.black;
		GUI.contentColor = Color.white;
		_scoreRect = new Rect (scoreRect.x,scoreRect.y,scoreRect.width,scoreRect.height);
		// Buttons are drawn every frame but only act once the overlay has finished fading and with
		// fewer than two touches. GUI.Button is evaluated first, so it still renders during a
		// fade.
		bool twoFingers = Input.touchCount > 1;
		
		if (GUI.Button(lead, leaders, GUIStyle.none) && darkness.isFaded && !twoFingers) {
			CrystalUnityBasic.Instance.ActivateUi(CrystalUnityBasic.ActivateUiType.LeaderboardsUi);
		}
		if (GUI.Button(retr, retry, GUIStyle.none) && darkness.isFaded && !twoFingers) {
			darkness.FadeOut(new Callback(GameManager.ReplayScene));
		}
		if (GUI.Button(qui, quit, GUIStyle.none) && darkness.isFaded && !twoFingers) {
			darkness.FadeOut(new Callback(GameManager.SelectLevel));
		}
		
		ShowText();
		
		// Drawn last so the overlay covers everything above it during fades.
		if(darkness!=null)
		Darkness.instance.DrawDarkness();
	}
	
	void ShowText(){
		if(quotes.Length == 0) return;
		if(Screen.width > 500){
			GUI.skin.font = textFontRetina;
		}else{
			GUI.skin.font = textFont;
		}
		
		GUI.contentColor = Color.black;
		
		
		GUIStyle l = GUI.skin.GetStyle("Label");
		l.alignment = TextAnchor.UpperLeft;
		
		// showAtCenter overrides the upper-left alignment for the quote text only; the author is
		// then drawn right-aligned.
		if(showAtCenter){
			l.alignment = TextAnchor.MiddleCenter;
		}
		GUI.Label(txtRect, quotes[quoteNumber].text);
	
		GUI.contentColor = Color.red;
		l.alignment = TextAnchor.UpperRight;
		GUI.Label(authorRect, quotes[quoteNumber].author);
	}
}
