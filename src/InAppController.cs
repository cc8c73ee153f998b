/*
 * Bridges to native store functions linked into the app. Requests check reachability and store one
 * callback, replacing any earlier one. They pass this object's name and a method name so the reply
 * reaches OnPurchased or OnPrices.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;
using CallBack = MainMenu.CallBack;


public class InAppController : MonoBehaviour {

	public static InAppController instance;
	
	[DllImport("__Internal")] public static extern void _Buy(string itemid,string objName,string callback);
	[DllImport("__Internal")] public static extern void _IniPrices(string itemsid,string objName,string callback);
	[DllImport("__Internal")] public static extern void _KillInApp();
	[DllImport("__Internal")] public static extern void _KillFC();
	public static string[] itemsPrices;
	private CallBack callback;
	void Awake (){
		
		instance = this;
	
	}
	
	public void PurchaseItem(string itemid,CallBack callback){
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            SocialController._ShowPopUp("Error", "Network is unreachable");
            return;
        }
		this.callback = callback;
		// No request is made and the callback is not stored when the network is unreachable.
		_Buy(itemid,this.gameObject.name,"OnPurchased");
	}
	
	public void InitPrices(string itemsId,CallBack callback)
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            SocialController._ShowPopUp("Error", "Network is unreachable");
            return;
        }
		this.callback = callback;
		_IniPrices(itemsId,this.gameObject.name,"OnPrices");
	}
	void OnPurchased(string msg){
		

		// The message is ignored; the callback runs for any reply.
		callback();
	}
	
	void OnPrices(string msg)
	{
		
		// Prices arrive joined by '|'. A reply with fewer than two parts keeps the short array but
		// skips the callback, while "a|b" runs it.
		itemsPrices = msg.Split('|');
		if(itemsPrices.Length<2)
		return;
		
		callback();
	}
	
}
