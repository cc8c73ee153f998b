/*
 * Runs a suit shop carousel. A drag moves a scroll value, each frame six icons are placed and
 * scaled around a centre point, and the icon nearest the centre becomes the selected suit. The buy
 * button then shows buy, locked, equip or equipped for that suit, and a tap buys it with saved
 * money or equips it, both stored in encrypted player prefs. With no touch active, the scroll
 * eases to the nearest icon slot. Start needs a SuitsController instance, since the icons and the
 * starting offset come from its suits.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicBall : MonoBehaviour
{
	private const float scalestep = 0.025f;
	public GUITexture buyButton;

	public Texture buy;
	public Texture buylocked;

	public Texture equip;
	public Texture equiped;

	public float roulletSpeed;
	public float scrollLenght;
	public float scrollValue;
	public float scrollSpeed;
	public int showoffset;
	public float distance = 0.085f;
	public float caruselSize;
	public Vector2 gunIconSize;
	public Rect tapRect;
	public Transform center;

	public int totalIcons;

	private List<SuitIcon> suits;

	private Suit selectedSuit;

	private SuitsController suitsController;

	private string equipedSuit;

	private int totalMoney;
	/// <summary>
	/// Index of the equipped suit, used to shift the carousel so that suit starts at the centre.
	/// </summary>
	private int ofsset;

	public static MagicBall instance;
	
	void Awake()
	{
		instance = this;
	}

	public void Start()
	{
		this.suitsController = SuitsController.instance;
		if(this.suits == null)
		{
			this.GenerateIcons();
		}

		this.equipedSuit = EncryptedPlayerPrefs.GetString("Suit");
		this.totalMoney = EncryptedPlayerPrefs.GetInt("playerMoney");

		this.scrollSpeed *= 0.2f;

		// If no suit matches the saved id, the offset stays 0.
		for(int i = 0; i < this.suitsController.suits.Length; ++i)
		{
			if(this.suitsController.suits[i].id == this.equipedSuit)
			{
				this.ofsset = i;
				break;
			}
		}
	}

	void GenerateIcons()
	{
		// Icon size scales with screen height against 640 pixels; at exactly 320 high the tap area
		// is halved too.
		this.gunIconSize *= Screen.height/640f; 

		if(Screen.height/640f == 0.5f)
		{
			this.tapRect = new Rect(this.tapRect.x * 0.5f, this.tapRect.y * 0.5f, this.tapRect.width * 0.5f, this.tapRect.height * 0.5f);
		}
		
		if(Screen.height == 768)
		{
			this.tapRect.height += 120;
			this.tapRect.y += 60;
		}
		
		int id = 0;
		this.suits = new List<SuitIcon>();
		// Two icons per suit: with 3 suits there are 6 icons, and icon i shows suit i mod 3, i.e.
		// 0,1,2,0,1,2.
		this.totalIcons = this.suitsController.suits.Length * 2;
		for (int i = 0; i < this.totalIcons; ++i)
		{
			int index = (int)Mathf.Repeat(i, this.suitsController.suits.Length);
			GameObject obj = new GameObject("icon" + this.suitsController.suits[index].id);
			SuitIcon suitIcon = obj.AddComponent<SuitIcon>();
			
			float tempScrollValue = this.scrollValue - id * scalestep;
			Vector3 dynamicScale = new Vector3(tempScrollValue, tempScrollValue, 0);
			
			// Icons start at zero scale and get their real size in Update.
			obj.transform.localScale = Vector3.zero;
			obj.layer = 14;
			suitIcon.suit = this.suitsController.suits[index];
			GUITexture icon = obj.AddComponent<GUITexture>();
			icon.texture = suitIcon.suit.icon;
			
			icon.pixelInset = new Rect(-this.gunIconSize.x/2, -this.gunIconSize.y/2, this.gunIconSize.x, this.gunIconSize.y);
			this.suits.Add(suitIcon);
			id++;
		}
	}

	private void Update()
	{
		this.TapControll();
		
		float halflenght = this.scrollLenght * 0.5f;

		for (int i = 0; i < this.suits.Count; i++)
		{
			// All icons are hidden first, and only those in the visible window are enabled again
			// below.
			this.suits[i].guiTexture.enabled = false;
		}
		
		int visibleIconCount = 5;
		float halfStepShowing = this.distance * visibleIconCount * 0.5f;
		
		// The window covers six slots, from the slot under the scroll value to five past it.
		int xprevVisible = (int)(this.scrollValue/this.distance) + visibleIconCount;
		int xminvisible = xprevVisible - visibleIconCount;
		
		// The int cast rounds toward zero, so a negative scroll steps one slot back to round down:
		// -0.03 over 0.085 gives 0, adjusted to -1.
		if(this.scrollValue < 0)
		{
			xminvisible--;
			xprevVisible--;
		}

		int size = this.suits.Count;
		int iterator = 0;
		
		for (int x = xminvisible; x <= xprevVisible; ++x)
		{
			SuitIcon selected = this.suits[(int)Mathf.Repeat(x - 2 + this.ofsset, size)];
			selected.guiTexture.enabled = true;
			
			// Progress within the current slot, always in [0, distance).
			float stepValue = Mathf.Repeat(this.scrollValue, this.distance);
			
			// Slot offset from the centre: with distance 0.085 and five icons, iterator 0 sits at
			// -0.17, 2 at 0 and 5 at 0.255, before the slot progress is subtracted and the result
			// clamped to half the scroll length.
			float iteratorPosition = this.distance * iterator + -halfStepShowing + this.distance * 0.5f;
			iteratorPosition = Mathf.Clamp(iteratorPosition - stepValue, -halflenght, halflenght);
			
			float posX = this.center.position.x - iteratorPosition * this.caruselSize;
			// Icons past the centre get negative z and earlier ones positive z, which sets the
			// draw order.
			float posZ = iteratorPosition > 0.05f ? -iterator : iterator;
			
			Vector3 position = new Vector3(posX, this.center.position.y, this.center.position.z + posZ);
			
			selected.transform.position = position;
			
			float scaleFloat = Mathf.SmoothStep(0, -5, Mathf.PingPong(iteratorPosition, halflenght));
			Vector3 scale = new Vector3(scaleFloat, scaleFloat * 1.5f, 0f);
			
			selected.transform.localScale = scale;

            float scaleFloatAbs = Mathf.Abs(scaleFloat);

			Color alpha = selected.guiTexture.color;
			// Fades icons as their scale grows: scale 0 gives alpha 0.7, scale 0.1 gives 0.3, and
			// alpha never drops below 0.025.
			alpha.a = Mathf.Clamp((0.7f - scaleFloatAbs*4), scalestep, 1f);
			selected.guiTexture.color = alpha;
			
			if(iteratorPosition > -0.05f && iteratorPosition < 0.05f)
			{
                this.selectedSuit = selected.suit;
			}
			
			iterator++;
		}
		
		// Bought suits offer equip, or show equipped when already worn; other suits offer buy only
		// if the money covers the price.
		if(this.selectedSuit.purchased)
		{
			this.buyButton.texture = this.equip;

            if (CheckButtonTouch(this.buyButton, Input.mousePosition))
            {
                EquipSuit(this.selectedSuit);
            }

			if(this.equipedSuit == this.selectedSuit.id)
			{
				this.buyButton.texture = this.equiped;
			}
		}
		else
		{
			if(this.totalMoney >= this.selectedSuit.price)
			{
				this.buyButton.texture = this.buy;

                if (CheckButtonTouch(this.buyButton, Input.mousePosition))
                {
                    BuySuit(this.selectedSuit);
                }
			}
			else
			{
				this.buyButton.texture = this.buylocked;
			}
		}
		
		int id = 0;
		
		// Rounds the scroll to the nearest slot, away from zero: 0.05 with distance 0.085 gives
		// (0.05 + 0.0425) / 0.085 ≈ 1.09, so slot 1.
		if(this.scrollValue < 0)
		{
			id = (int)((this.scrollValue - this.distance * 0.5f)/this.distance);
		}
		else
		{
			id = (int)((this.scrollValue + this.distance * 0.5f)/this.distance);
		}
		
		if(Input.touchCount == 0)
		{
			// Eases toward that slot only while nothing touches the screen, so it never fights a
			// drag.
			scrollValue = Mathf.Lerp(scrollValue, id * this.distance, Time.deltaTime * 4);
		}
	}

	private void EquipSuit(Suit suit)
	{
		this.equipedSuit = suit.id;
		EncryptedPlayerPrefs.SetString("Suit", suit.id);
	}

	private void BuySuit(Suit suit)
	{
		if(this.totalMoney < suit.price)
		{
			return;
		}
		EncryptedPlayerPrefs.SetInt(suit.id, 1);
		suit.purchased = true;
		this.totalMoney -= suit.price;
		EncryptedPlayerPrefs.SetInt("playerMoney", this.totalMoney);
		if(SoundManger.instance)
		{
			SoundManger.instance.PlayFX(SoundManger.instance.moneybag);
		}
	}

	private void TapControll()
	{
		if (Input.touchCount != 0)
		{
			iPhoneTouch touch = iPhoneInput.GetTouch(0);
			if(this.tapRect.Contains(touch.position))
			{
				// Only touches inside tapRect scroll; horizontal movement times the reduced scroll
				// speed shifts the carousel.
				this.scrollValue += touch.deltaPosition.x * this.scrollSpeed;
			}
		}
	}

    /// <summary>
    /// Latch that ignores further button hits until OnTouched clears it 0.3 seconds later.
    /// </summary>
    private bool backButtonDown = false;
    bool CheckButtonTouch(GUITexture button, Vector3 touchPos)
    {
        // Acts only on the frame the mouse button goes down.
        if (!Input.GetMouseButtonDown(0))
        {
            return false;
        }

        if (!backButtonDown)
        {
            backButtonDown = button.HitTest(touchPos);

            if (backButtonDown)
            {
                if (SoundManger.instance != null)
                {
                    SoundManger.instance.PlayFX(SoundManger.instance.menuClick);
                }
                Invoke("OnTouched", 0.3f);
                StartCoroutine(MainMenu.TapZoomIN(button,30, null));
                return true;
            }
        }
        return false;
    }

    private void OnTouched()
    {
        backButtonDown = false;
        MainMenu.hudTouched = false;
    }
}
