/*
 * Animates an experience bar from the stored pre-gain XP up to the stored total, raising the level
 * each time the bar fills. InitBar records the bar's full width and shows saved progress.
 * FillTheBar then runs as a coroutine and writes level, points and remaining XP back to
 * EncryptedPlayerPrefs on each level-up. When it finishes it clears the pending gain. A held mouse
 * button, tracked in Update, makes the loop skip its per-frame yield.
 */
using UnityEngine;
using System.Collections;

public class FillXpBar : MonoBehaviour {
	public GUITexture expbar;
	public GUITexture levelUp;
	public static FillXpBar instance;
	private float defxpfillsize;
	bool toched = false;
	bool filling = false;
	bool waslevelup = false;
	
	
	int totalPlayerExp;
	int needExp;	
	
	void Awake () {
		 instance = this;
	}
	
	
	// Use this for initialization
	void Start () {	
		
		
	}
	
	/// <summary>
	/// Must run before FillTheBar, which scales every fill against this width.
	/// </summary>
	public void InitBar(){
		defxpfillsize = expbar.pixelInset.width;
		
		UpdateFillBar();
	}
	
	public IEnumerator FillTheBar(){
		int hasBars = EncryptedPlayerPrefs.GetInt("playerExpPoints", 0);		
		filling = true;
		int level = EncryptedPlayerPrefs.GetInt("playerLevel", 1);
		// At the last index of GameCalculator.level there is no next threshold, so nothing is
		// animated.
		if(level == GameCalculator.level.Length){
			filling = false;
			yield break;
		}	
		totalPlayerExp = EncryptedPlayerPrefs.GetInt("playerExp", 0);
		needExp = GameCalculator.level[level];		
		int gotxp = EncryptedPlayerPrefs.GetInt("playerGotExp", 0);
		int wasexp = totalPlayerExp - gotxp;		
		float levelCurentPercent = (float)wasexp/(float)needExp;
		float perc = (float)wasexp/(float)needExp;		
		yield return new WaitForSeconds(1);		
		Debug.Log("start filling w:" + wasexp + " xp:" + totalPlayerExp);
		int i = wasexp;
		float step = 0;
		float speed = 0.25f;
		int sub = 0;
		int totalexp = totalPlayerExp;
		while(true){	
			// SmoothStep eases from the old total to the new one, and sub removes XP already spent
			// on level-ups. Example with wasexp 40, total 130 and need 100: after the level-up,
			// sub is 100, and the loop ends once i reaches 30 toward the next level.
			i = (int)Mathf.SmoothStep(wasexp, totalexp, step) - sub;
			step += Time.deltaTime * speed;
			
			levelCurentPercent = (float)i/(float)needExp;
			perc = (float)i/(float)needExp;	
			
			SetFillBar(perc, expbar, defxpfillsize);			

			if(i >= needExp){
				if(SoundManger.instance){
					SoundManger.instance.PlayFX(SoundManger.instance.levelup);
				}
				sub+=needExp;
				level++;
				hasBars++;
				waslevelup = true;
				levelUp.enabled = true;
				StartCoroutine(Fade.use.Alpha(levelUp, 1, 0, 1.5f));
				StartCoroutine(Mathfx.ScaleFrom(levelUp.transform, new Vector3(0, 0, 1), new Vector3(3, 1.5f, 1), 5));
				Invoke("HideLevelUp", 2.5f);
				EncryptedPlayerPrefs.SetInt("playerExpPoints", hasBars);
				EncryptedPlayerPrefs.SetInt("playerLevel", level);
				totalPlayerExp-=needExp;
				EncryptedPlayerPrefs.SetInt("playerExp", totalPlayerExp);
				if(level == GameCalculator.level.Length){
					DoneFilling();
					break;
				}
				i = 0;
				needExp = GameCalculator.level[level];
			}

			if(i >= totalexp-sub){
				DoneFilling();
				yield break;
			}
			
			// While the button is held, step keeps growing by the same frame delta without
			// yielding, so the fill finishes within one frame.
			if(!toched)
			yield return null;
		}
		yield break;
	}
	
	void Update () {		
		if(Input.GetMouseButtonDown(0)){
			toched = true;
		}	
		if(Input.GetMouseButtonUp(0)){
			toched = false;
		}
	}	
	
	private void DoneFilling(){
		Debug.Log("Done filling");
		Game.gotExp = 0;
		EncryptedPlayerPrefs.SetInt("playerGotExp", Game.gotExp);
		filling = false;
	}
	
	private void HideLevelUp(){
		levelUp.enabled = false;
	}
	
	private void UpdateFillBar(){
		int gotxp = EncryptedPlayerPrefs.GetInt("playerGotExp", 0);
		int totalPlayerExp = EncryptedPlayerPrefs.GetInt("playerExp", 0);
		int needExp;		
		int level = EncryptedPlayerPrefs.GetInt("playerLevel", 1);
		if(level == GameCalculator.level.Length){
			return;
		}	
		needExp = GameCalculator.level[level];
		int wasexp = totalPlayerExp - gotxp;		
		float perc = (float)wasexp/(float)needExp;
		SetFillBar(perc, expbar, defxpfillsize);
	}
	
	
	
	/// <summary>
	/// perc is clamped to 0..1 and only the width changes. For example, 0.25 of a 200 px bar gives
	/// 50 px.
	/// </summary>
	public static void SetFillBar(float perc, GUITexture bar, float defsize){
		perc = Mathf.Clamp01(perc);
		bar.pixelInset = new Rect(bar.pixelInset.x, bar.pixelInset.y, defsize*perc, bar.pixelInset.height);
	}
	
}
