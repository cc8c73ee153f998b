/*
 * On a minigun "BonusTaken" event, shows the icon and fades it to transparent over ten seconds,
 * then hides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerUPs : MonoBehaviour
{
	public Vector2 pos;
	public SpriteComponent minigun;
	
	// Use this for initialization
	void Start ()
	{
		EventManager.AddListener("BonusTaken", OnBonusTaken);
	}
	
	void OnBonusTaken (object bonusType) 
	{
		// The payload is a boxed int cast to BonusType; other bonus types do nothing.
		switch ((BonusType)(int)bonusType)
		{
		case BonusType.minigun: 
			minigun.enabled = true;
			// A new bonus restarts the fade, so an older fade cannot hide the icon early.
			StopAllCoroutines();
			StartCoroutine(FadeOutIcon(minigun, 10));
			break;
		}
	}

	/// <summary>
	/// Lerps from opaque white to the current colour with alpha 0, pushing each step to the sprite.
	/// </summary>
	public static IEnumerator FadeOutIcon(SpriteComponent sprite, float duration)
	{
		yield return new WaitForEndOfFrame();
		sprite.sprite.hidden = false;
		float time = 0f;
		Color endColor = sprite.color;
		endColor.a = 0;
		
		while (time / duration <= 1) 
		{
			sprite.color = Color.Lerp(Color.white, endColor, time / duration);
			sprite.sprite.SetColor(sprite.color);
			time += Time.deltaTime;
			yield return null;
		}
		sprite.sprite.hidden = true;
	}

	void OnDestroy()
	{
		EventManager.RemoveListener("BonusTaken", OnBonusTaken);
	}
}
