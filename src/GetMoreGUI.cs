/*
 * Lays out the shop screen from the screen size. A 3x3 grid of purchase buttons fills a square of
 * side Screen.height on the left, and the back button takes the remaining width on the right. The
 * status form, with its XP bar and money text, sits in the top-right corner. Start computes each
 * layout once and ends with FillXpBar.InitBar, so the bar starts from saved progress.
 */
using UnityEngine;

public class GetMoreGUI : BaseGUI {
	
	public GameObject[] inappButtons;
	public GUITexture backButton;
	public float inappButtonsPadding = 0.02f;
	public float inappButtonHorizontalMargin = 0.06f;
	private int buttonsWithoutText = 2;
	private int rowCount = 3;
	private int columnCount = 3;
	private int textIndex = 1;
	void Start() {
		CalcBackgroundRect();
		CalcInnappButtonRects();
		CalcBackButtonRect();
		CalcStatusFormRect();
	}
	
	private void CalcInnappButtonRects() {
		float freeSpaceW = Screen.height - Screen.height*inappButtonsPadding*2;
		// Example at 480x320 with 0.02 padding: free space is 307.2, each cell is 102.4 and the
		// button width is about 90.1, with height following the texture's aspect.
		float cellSize = freeSpaceW / 3;
		
		float inappButtonW = cellSize - cellSize * inappButtonHorizontalMargin * 2;
		
		for(int i = 0; i < inappButtons.Length; ++i){
			
			float scaleFactor = inappButtonW / inappButtons[i].guiTexture.texture.width;
			float inappButtonH = inappButtons[i].guiTexture.texture.height * scaleFactor;
			
			float cellHorizontalMargin = cellSize * inappButtonHorizontalMargin;
			float cellVerticalMargin = (cellSize - inappButtonH)/2;
			
			float _x = Screen.height*inappButtonsPadding + (i%columnCount)*cellSize + cellHorizontalMargin;
			// GUITexture y grows upward, so subtracting the row index from rowCount-1 places row 0
			// (indices 0 to 2) in the top cell.
			float _y = Screen.height*inappButtonsPadding + (rowCount-1-(i/columnCount))*cellSize + cellVerticalMargin;
			inappButtons[i].guiTexture.pixelInset = new Rect(_x, _y, inappButtonW, inappButtonH);
			
			// The last buttonsWithoutText buttons get no label. The others clear their own text
			// and show BUY on the child text at textIndex.
			if(i + buttonsWithoutText < inappButtons.Length){
				inappButtons[i].guiText.text = string.Empty;
				GUIText[] texts = inappButtons[i].GetComponentsInChildren<GUIText>();
				GUIText text = texts[textIndex].GetComponentInChildren<GUIText>();
				text.text = "BUY";
				
				text.enabled = true;
				
				text.pixelOffset = new Vector2(_x + inappButtonW*0.5f, _y + inappButtonH*0.2f);
				
				float scale = Screen.height/320f;
				// The font tier follows height: exactly 320 uses fonts[0], up to 480 uses fonts[1]
				// and anything taller uses fonts[2].
				if(scale == 1){
					text.font = fonts[0];	
				} else if(scale <= 1.5) {
					text.font = fonts[1];
				} else {
					text.font = fonts[2];
				}				
			}
		}
	}
	
	private void CalcBackButtonRect() {
		// This is the width left beside the square grid, for example 160 on 480x320; the height
		// keeps the texture's aspect.
		float freeSpaceW = Screen.width - Screen.height;
		
		float scaleFactor = freeSpaceW / backButton.texture.width;
		float backButtonH = backButton.texture.height * scaleFactor;
		
		backButton.pixelInset = new Rect(Screen.height, 0, freeSpaceW, backButtonH);
	}
	
	private void CalcStatusFormRect() {
		float statusFormH = Screen.height*0.3f;
		float scaleFactor = statusFormH / statusForm.texture.height;
		float statusFormW = statusForm.texture.width * scaleFactor;
		
		
		// Offsets are measured from the top-right corner using the padding fractions. The XP bar
		// and money text are then placed as fractions of the form's size.
		statusForm.pixelInset = new Rect(Screen.width - statusFormW - Screen.width*statusFormHorizontalPadding, 
		Screen.height - statusFormH - Screen.height*statusFormVerticalPadding, 
		statusFormW, statusFormH);
		
		
		float statusFormXpBarW = statusFormW*0.4523f;
		float statusFormXpBarH = statusFormH*0.08f;
		
		float statusFormXpBarOffsetX = statusFormW*0.554f + Screen.width*statusFormHorizontalPadding;
		float statusFormXpBarOffsetY = statusFormH*0.19f + Screen.height*statusFormVerticalPadding;
		
		statusFormXpBar.pixelInset = new Rect(Screen.width-statusFormXpBarOffsetX, 
		Screen.height - statusFormXpBarOffsetY, 
		statusFormXpBarW, statusFormXpBarH);
		
		float money_x = (statusFormW*0.337f)  + Screen.width*statusFormHorizontalPadding;
		float money_y = (statusFormH * 0.32f) + Screen.height*statusFormVerticalPadding;
		statusFormMoney.guiText.pixelOffset = new Vector2(Screen.width - money_x, 
		Screen.height - money_y);
		
		
		Font newFont;
		
		float scale = Screen.height/320f;
		if(scale == 1){
			newFont = fonts[0];	
		} else if(scale <= 1.5) {
			newFont = fonts[1];
		} else {
			newFont = fonts[2];
		}
		
		statusFormMoney.font = newFont;
		
		gameObject.GetComponent<FillXpBar>().InitBar();
	}
}
