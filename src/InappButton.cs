using UnityEngine;

public class InappButton : MonoBehaviour
{
	public string itemId;
	public string testItemId;
	
	public static string selectedItemId;
	public static string selectedAndroidItemId;
	
	void Update()
	{
		// Taps count only once the screen has faded in, as on the other screens.
		if (Darkness.instance != null && !Darkness.instance.isFaded)
			return;
		
		for (int i = 0, cnt = iPhoneInput.touchCount; i < cnt; ++i)
		{
			iPhoneTouch touch = iPhoneInput.GetTouch(i);
			if (touch.phase == iPhoneTouchPhase.Began && guiTexture.HitTest(touch.position))
			{
				if (SoundManger.instance != null)
					SoundManger.instance.PlayFX(SoundManger.instance.menuClick);
				
				// GetMoreScreen keys its buttons by the test id in test builds; Google Play
				// product ids are lower case.
				selectedItemId = GetMoreScreen.isTest ? testItemId : itemId;
				selectedAndroidItemId = selectedItemId.ToLowerInvariant();
				EventManager.Invoke("BUY");
				return;
			}
		}
	}
}
