// Host: builds the objects and placeholder assets that Unity would load from scene files (used by every scene builder).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
	// A new GameObject in the scene being built.
	public static GameObject Obj(string name)
	{
		return new GameObject(name);
	}

	// A new GameObject at a world position under a parent (parent may be null).
	public static GameObject Obj(string name, Vector3 position, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	// A child object at a local offset from its parent's position.
	public static GameObject Child(GameObject parent, string name, Vector3 offset)
	{
		return Obj(name, parent.transform.position + offset, parent.transform);
	}

	// A component added to a new object of that name (the usual "one script, one object").
	public static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	// A blank placeholder texture of the stated size.
	public static Texture2D Tex(string name, int width, int height)
	{
		Texture2D t = new Texture2D(width, height);
		t.name = name;
		return t;
	}

	// Blank textures "prefix0".."prefixN-1", all of one size.
	public static Texture[] Texs(string prefix, int count, int width, int height)
	{
		Texture[] a = new Texture[count];
		for (int i = 0; i < count; i++)
			a[i] = Tex(prefix + i, width, height);
		return a;
	}

	// A silent audio clip of that length in seconds.
	public static AudioClip Clip(string name, float length)
	{
		return AudioClip.Create(name, Mathf.RoundToInt(length * 44100f), 1, 44100, false, false);
	}

	// Silent clips "prefix0".."prefixN-1" of one second (never null, as Unity's serialized arrays).
	public static AudioClip[] Clips(string prefix, int count)
	{
		AudioClip[] a = new AudioClip[count];
		for (int i = 0; i < count; i++)
			a[i] = Clip(prefix + i, 1f);
		return a;
	}

	// A SoundManger on go: its two sources, silent music and a silent clip in every SoundFX slot.
	public static SoundManger Sound(GameObject go)
	{
		SoundManger sm = go.AddComponent<SoundManger>();
		sm.musicSource = Audio(go);
		sm.soundSource = Audio(go);
		sm.music = Clip("music", 90f);
		sm.menuMusic = Clip("menuMusic", 90f);
		foreach (FieldInfo f in typeof(SoundManger).GetFields())
			if (f.FieldType == typeof(SoundFX))
				f.SetValue(sm, Fx(f.Name));
		return sm;
	}

	// A sound effect entry as SoundManger's inspector holds it.
	public static SoundFX Fx(string name)
	{
		SoundFX fx = new SoundFX();
		fx.clip = Clip(name, 0.5f);
		return fx;
	}

	// A material (white).
	public static Material Mat(string name)
	{
		Material m = new Material();
		m.name = name;
		m.color = Color.white;
		return m;
	}

	// A font with its material (GUIText and labels read both).
	public static Font Font(string name)
	{
		Font f = new Font();
		f.name = name;
		f.material = Mat(name + "Mat");
		return f;
	}

	// Fonts "prefix0".."prefixN-1".
	public static Font[] Fonts(string prefix, int count)
	{
		Font[] a = new Font[count];
		for (int i = 0; i < count; i++)
			a[i] = Font(prefix + i);
		return a;
	}

	// A GUITexture object placed like Unity's "GUI Texture": position 0..1 of the screen plus pixelInset, scale 0.
	public static GUITexture GuiTex(string name, Texture texture, Vector3 position, Rect pixelInset)
	{
		GameObject go = Obj(name, position, null);
		go.transform.localScale = Vector3.zero;
		GUITexture g = go.AddComponent<GUITexture>();
		g.texture = texture;
		g.pixelInset = pixelInset;
		return g;
	}

	// A GUITexture with its own blank texture named like the object, centred on its rect.
	public static GUITexture GuiTex(string name, Vector3 position, int width, int height)
	{
		return GuiTex(name, Tex(name, width, height), position, new Rect(-width / 2, -height / 2, width, height));
	}

	// A GUIText object at a screen position (0..1) with a font and its material.
	public static GUIText GuiText(string name, string text, Vector3 position)
	{
		GameObject go = Obj(name, position, null);
		GUIText g = go.AddComponent<GUIText>();
		g.font = Font(name + "Font");
		g.material = g.font.material;
		g.text = text;
		return g;
	}

	// An Animation on the object with named clips: Anim(go, "walk", 1f, "attack", 0.5f).
	public static Animation Anim(GameObject go, params object[] namesAndLengths)
	{
		Animation a = go.AddComponent<Animation>();
		for (int i = 0; i + 1 < namesAndLengths.Length; i += 2)
			a.AddState((string)namesAndLengths[i], Convert.ToSingle(namesAndLengths[i + 1]));
		return a;
	}

	// An AudioSource on the object.
	public static AudioSource Audio(GameObject go)
	{
		return go.AddComponent<AudioSource>();
	}

	// The scene's fader (every screen has one): Darkness with its texture.
	public static Darkness Dark()
	{
		Darkness d = Add<Darkness>("Darkness");
		d._texture = Tex("darkness", 16, 16);
		return d;
	}

	// An asset GameObject (prefab): its components never run until instantiated.
	public static GameObject Prefab(string name)
	{
		return Host.Prefab(name);
	}

	// A list filled by a function of the index (for inspector arrays).
	public static T[] Array<T>(int count, Func<int, T> make)
	{
		T[] a = new T[count];
		for (int i = 0; i < count; i++)
			a[i] = make(i);
		return a;
	}
}
