using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour
{
	private static Fade instance;
	
	/// <summary>
	/// The scene's Fade, or a kept one made on first use when no scene holds one.
	/// </summary>
	public static Fade use
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("Fade");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<Fade>();
			}
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	public IEnumerator Alpha(GUITexture obj, float start, float end, float timer)
	{
		float t = 0;
		while (t < 1)
		{
			t = timer > 0 ? Mathf.Clamp01(t + Time.deltaTime / timer) : 1;
			Color c = obj.color;
			c.a = Mathf.Lerp(start, end, t);
			obj.color = c;
			yield return null;
		}
	}
}
