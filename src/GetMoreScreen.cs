/*
 * Controls the shop screen. On start it fades in, maps each InappButton's test or release item id
 * to its GameObject and registers Back and BUY listeners. On Android it also initialises billing
 * and subscribes to its purchase events. OnBuy records the selected id and starts a purchase, and
 * a success event leads to OnPurchase. OnPurchase logs analytics and grants XP or money by
 * matching the bought button's name. Money is read from EncryptedPlayerPrefs and redrawn every
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetMoreScreen : MonoBehaviour {
	private Dictionary<string,GameObject> buttons = new Dictionary<string,GameObject>();

	public bool Release;
	/// <summary>
	/// Set in Awake to the inverse of Release; it decides whether testItemId or itemId keys each
	/// button.
	/// </summary>
	public static bool isTest = true;
	
	private string pka = "YOUR_BILLING_PUBLIC_KEY_PART_1";	
	private string pkb = "YOUR_BILLING_PUBLIC_KEY_PART_2";
	private string pkc = "YOUR_BILLING_PUBLIC_KEY_PART_3";
	private string pkd = "YOUR_BILLING_PUBLIC_KEY_PART_4";
	
	Darkness darkness;
	
	public GUITexture xpfill;
	public GUITexture background;
	public GUITexture chel;
	
	public GUIText moneyText;
	
	public Font smalretina;
	
	string buying_id;
	string buying_android_id;
	
	void OnBack(){
		Darkness.instance.FadeOut(new Callback(GameManager.PreviouseLevel));
	}
	
	
	void Awake(){
		isTest = !Release;
		// Runs in Awake, so it comes before the AddListener calls made in Start.
		EventManager.ClearManager();
	}

	void Start () {	
		darkness = Darkness.instance;
		
		// Only the 960 and 1024 widths get fixed insets; other widths keep the scene's values.
		if(Screen.width  == 960){
			chel.pixelInset = new Rect(0,0,512,512);
			background.pixelInset = new Rect(0,0,1024,1024);
		}
		if(Screen.width  == 1024){
			chel.pixelInset = new Rect(0,0, 547, 560);
			background.pixelInset = new Rect(0,0,1094,1230);
		}
	
		EventManager.AddListener("Back", OnBack);
		Darkness.instance.FadeIn(null);
		
		string itemList = string.Empty;
		
		InappButton[] ib = FindObjectsOfType(typeof(InappButton)) as InappButton[];
		foreach(InappButton i in ib){
			string itemId =  isTest ? i.testItemId : i.itemId;
				itemList  += itemId + "|";
				// Dictionary.Add throws on a repeated key, so each button needs a distinct id for
				// the active mode.
				buttons.Add((itemId), (i.gameObject));
		}
		// Drops the trailing separator. This needs at least one InappButton, because an empty list
		// makes Remove(-1) throw.
		itemList = itemList.Remove(itemList.Length-1);
		
		EventManager.AddListener("BUY", OnBuy);
		
		if(Application.platform == RuntimePlatform.Android) {
		
			// The four strings are joined in order into the single string passed to
			// IABAndroid.init.
			IABAndroid.init(pka + pkb + pkc + pkd);
	
			IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
			IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
			IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
			IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
			IABAndroid.startCheckBillingAvailableRequest();
		}
		
	}
	
	void billingSupportedEvent( bool isSupported ){
		if(isSupported){
			Debug.Log("Supported!");
		}else{
			Debug.Log("Not supported!");
		}
	}

	/// <summary>
	/// productId is not used to pick the item; OnPurchase relies on buying_id from the last OnBuy.
	/// </summary>
	void purchaseSucceededEvent(string productId){
		Debug.Log("purchaseSucceededEvent: " + productId );
		OnPurchase();
	}

	void purchaseCancelledEvent(string productId){
		Debug.Log("purchaseCancelledEvent: " + productId );
	}

	void purchaseFailedEvent(string productId ){
		Debug.Log("purchaseFailedEvent: " + productId );
	}
	
	private void SetActiveButtons(bool active){
		foreach(KeyValuePair<string,GameObject> pair in buttons){
			pair.Value.active = active;
			
			pair.Value.GetComponentInChildren<GUIText>().enabled = active;
		}	
	}
	
	private void UpdatePrices(){
		Debug.Log("update prices");
		int i = 0;		
		foreach(KeyValuePair<string,GameObject> pair in buttons){
			string value = InAppController.itemsPrices[i++];
			Debug.Log("set: " + value + " for: " + pair.Key);
			pair.Value.GetComponentInChildren<GUIText>().text =value;	
		}		
	}
	
	private void OnBuy(){
		// On other platforms only the id is recorded and no purchase starts.
		buying_id = InappButton.selectedItemId;
		Debug.Log("buying: " + buying_id);
		if(Application.platform == RuntimePlatform.Android) {
			buying_android_id = InappButton.selectedAndroidItemId;		
			Debug.Log("Trying to buy item with id: " + buying_android_id);
			IABAndroid.purchaseProduct( buying_android_id );		
		}
	}
	
	void OnPurchase(){		
		Debug.Log("purchased " + buying_id);
		// Grants are decided by the button GameObject's name, not by the product id.
		string id_text = buttons[buying_id].name;
		
		// The unique-payer event is logged only the first time, because the flag is set to 1 right
		// after.
		if(EncryptedPlayerPrefs.GetInt("uniquePayingUser", 0) == 0){
			LogFlurryEvent("uniquePayingUser");
		}
		EncryptedPlayerPrefs.SetInt("uniquePayingUser", 1);
		string parName = "IAP";
		string parVal = buying_id;
		LogFlurryEventWithParam("purchaseMade", "IAP", buying_id);
		
		int playerLevelForFlurry = EncryptedPlayerPrefs.GetInt("playerLevel");
		int playerCashForFlurry = EncryptedPlayerPrefs.GetInt("playerMoney");
		int playerCardsForFlurry = EncryptedPlayerPrefs.GetInt("playerHasCards");
		// Each tier is an independent substring test, and every match logs and grants on its own.
		if (id_text.Contains("1000XP")){
			parName = "playerLevel, playerCash, numAces";
			parVal = playerLevelForFlurry.ToString() + ", " + playerCashForFlurry.ToString() + ", " + playerCardsForFlurry.ToString();
			LogFlurryEventWithParam("statsBoughtIAP.XPTier1", parName, parVal);

			AddXP(1000);
		}
		if (id_text.Contains("5000XP")){
			parName = "playerLevel, playerCash, numAces";
			parVal = playerLevelForFlurry.ToString() + ", " + playerCashForFlurry.ToString() + ", " + playerCardsForFlurry.ToString();
			LogFlurryEventWithParam("statsBoughtIAP.XPTier3", parName, parVal);

			AddXP(5000);
		}
		if (id_text.Contains("3000")){
			parName = "playerLevel, playerCash, numAces";
			// Cash is reported as the post-purchase balance by adding the amount to the value read
			// before AddMoney runs.
			parVal = playerLevelForFlurry.ToString() + ", " + (playerCashForFlurry+3000).ToString() + ", " + playerCardsForFlurry.ToString();
			LogFlurryEventWithParam("statsBoughtIAP.CoinsTier1", parName, parVal);

			AddMoney(3000);
		}
		if (id_text.Contains("10000")){
			parName = "playerLevel, playerCash, numAces";
			parVal = playerLevelForFlurry.ToString() + ", " + (playerCashForFlurry+10000).ToString() + ", " + playerCardsForFlurry.ToString();
			LogFlurryEventWithParam("statsBoughtIAP.CoinsTier2", parName, parVal);

			AddMoney(10000);
		}
		if (id_text.Contains("20000")){
			parName = "playerLevel, playerCash, numAces";
			parVal = playerLevelForFlurry.ToString() + ", " + (playerCashForFlurry+20000).ToString() + ", " + playerCardsForFlurry.ToString();
			LogFlurryEventWithParam("statsBoughtIAP.CoinsTier3", parName, parVal);

			AddMoney(20000);
		}
		// "150000" also contains "50000", so names containing "15" are excluded here and handled
		// by the next check.
		if (id_text.Contains("50000") && !id_text.Contains("15")){
			parName = "playerLevel, playerCash, numAces";
			parVal = playerLevelForFlurry.ToString() + ", " + (playerCashForFlurry+50000).ToString() + ", " + playerCardsForFlurry.ToString();
			LogFlurryEventWithParam("statsBoughtIAP.CoinsTier4", parName, parVal);

			AddMoney(50000);
		}
		if (id_text.Contains("150000")){
			parName = "playerLevel, playerCash, numAces";
			parVal = playerLevelForFlurry.ToString() + ", " + (playerCashForFlurry+150000).ToString() + ", " + playerCardsForFlurry.ToString();
			LogFlurryEventWithParam("statsBoughtIAP.CoinsTier5", parName, parVal);

			AddMoney(150000);
		}
	}
	
	private void AddXP(int exp){
		// Raises both total and pending XP, and Game.gotExp gets the old pending value. Example:
		// with 500 total and 0 pending, buying 1000 gives 1500 and 1000, so FillTheBar animates
		// from 500 to 1500.
		int pexp = EncryptedPlayerPrefs.GetInt("playerExp");
		EncryptedPlayerPrefs.SetInt("playerExp", pexp+exp);
		
		int got = EncryptedPlayerPrefs.GetInt("playerGotExp" , 0);
		Game.gotExp = got;
		EncryptedPlayerPrefs.SetInt("playerGotExp", got + exp);
		
		SocialController.ShowPopup("Succesfull", "Transaction was succesfull. You've got " + exp + " xp");
		StartCoroutine(FillXpBar.instance.FillTheBar());
	}
	
	/// <summary>
	/// Being static, it needs no screen instance. It plays the money sound when a SoundManger
	/// exists, adds to playerMoney and shows a popup.
	/// </summary>
	public static void AddMoney(int money){
		if(SoundManger.instance){
			SoundManger.instance.PlayFX(SoundManger.instance.moneybag);
		}
		int pmoney = EncryptedPlayerPrefs.GetInt("playerMoney");
		EncryptedPlayerPrefs.SetInt("playerMoney", pmoney + money);
		SocialController.ShowPopup("Succesfull", "Transaction was succesfull. You've got $ " + Mathfx.ConvertMoney(money.ToString()));
	}	
	
	void Update(){		
		UpdateMoney();
		// Unity also reports the Android back key as Escape, so both return to the previous level.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnBack();
		}
	}
	
	private void UpdateMoney(){
		int money = EncryptedPlayerPrefs.GetInt("playerMoney");
		moneyText.text = Mathfx.ConvertMoney(money.ToString());
	}
	
	private void LogFlurryEvent(string eventId) {
		AndroidFlurryController.LogEvent(eventId);
    }
	
	private void LogFlurryEventWithParam(string eventId, string key, string val) {
		AndroidFlurryController.LogEventWithParam(eventId, key, val);
	}
}
