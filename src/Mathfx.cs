using UnityEngine;
using System.Collections;
using System.Text;

public static class Mathfx
{
	/// <summary>
	/// A random point on the ground outside the box center ± size (size.y and center.y are the z
	/// axis) and at most range beyond its edge.
	/// </summary>
	public static Vector3 RandomAbroadBox(Vector2 size, Vector2 center, float range)
	{
		float x;
		float z;
		int side = Random.Range(0, 4);
		if (side < 2)
		{
			float offset = size.x + Random.Range(0f, range);
			x = side == 0 ? center.x - offset : center.x + offset;
			z = Random.Range(center.y - size.y - range, center.y + size.y + range);
		}
		else
		{
			float offset = size.y + Random.Range(0f, range);
			z = side == 2 ? center.y - offset : center.y + offset;
			x = Random.Range(center.x - size.x - range, center.x + size.x + range);
		}
		return new Vector3(x, 0, z);
	}
	
	/// <summary>
	/// Scales obj from from to to; speed is the part of the way done per second.
	/// </summary>
	public static IEnumerator ScaleFrom(Transform obj, Vector3 from, Vector3 to, float speed)
	{
		float t = 0;
		obj.localScale = from;
		while (t < 1)
		{
			yield return null;
			t = Mathf.Clamp01(t + Time.deltaTime * speed);
			obj.localScale = Vector3.Lerp(from, to, t);
		}
	}
	
	public static IEnumerator LerpColor(Color from, Color to, float time, Material mat, Color end)
	{
		float elapsed = 0;
		while (elapsed < time)
		{
			mat.color = Color.Lerp(from, to, elapsed / time);
			yield return null;
			elapsed += Time.deltaTime;
		}
		mat.color = end;
	}
	
	public static string ConvertMoney(string money)
	{
		string sign = string.Empty;
		if (money.StartsWith("-"))
		{
			sign = "-";
			money = money.Substring(1);
		}
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < money.Length; i++)
		{
			if (i > 0 && (money.Length - i) % 3 == 0)
				sb.Append(',');
			sb.Append(money[i]);
		}
		return sign + sb.ToString();
	}
}
