// Stand-in for the Unity engine (headless): Instantiate's copy of an object or a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // [Serializable]/[NonSerialized] are what Unity's serializer reads

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly Assembly core = typeof(object).Assembly;

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (!Object.Alive(original))
				throw new ArgumentException("The thing you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject srcGo = original as GameObject;
			Component srcC = original as Component;
			if (srcC != null)
				srcGo = srcC.gameObject;
			if (srcGo == null)
			{
				Object copy = (Object)New(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = Shell(srcGo, null, map, pairs, made);
			foreach (KeyValuePair<Component, Component> p in pairs)
				CopyFields(p.Key, p.Value, map);
			Transform rt = root.transform;
			rt.localPos = placed ? position : srcGo.transform.position;
			rt.localRot = placed ? rotation : srcGo.transform.rotation;
			rt.localScl = srcGo.transform.localScale;
			root.name = srcGo.name + "(Clone)";
			foreach (GameObject go in made)
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && !go.destroyed)
						Engine.Wake(c);
			return srcC != null ? (Object)map[srcC] : root;
		}

		static GameObject Shell(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, List<GameObject> made)
		{
			GameObject go = new GameObject(src.name);
			go.activeSelf = src.activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			made.Add(go);
			map[src] = go;
			if (parent != null)
			{
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			foreach (Component c in src.components)
			{
				if (c.destroyed)
					continue;
				Component n = c is Transform ? go.transform : go.Attach(c.GetType(), false);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children)
				Shell(child.gameObject, go.transform, map, pairs, made);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsDefined(typeof(NoCopyAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!engineType && !UserField(f))
						continue;
					f.SetValue(dst, Copy(f.GetValue(src), map));
				}
			}
		}

		// A game script's field as Unity serializes it: public or [SerializeField], not [NonSerialized], of a serializable type.
		static bool UserField(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
				return false;
			if (!f.IsPublic && !HasAttribute(f, "SerializeField"))
				return false;
			return Serializable(f.FieldType);
		}

		static bool HasAttribute(FieldInfo f, string name)
		{
			foreach (object a in f.GetCustomAttributes(true))
				if (a.GetType().Name == name || a.GetType().Name == name + "Attribute")
					return true;
			return false;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return Serializable(t.GetElementType());
			if (t.IsGenericType)
			{
				Type g = t.GetGenericTypeDefinition();
				// Both List and Dictionary fields are copied here, but Unity's serializer skips
				// Dictionary, so a clone in Unity gets the field initializer's dictionary instead.
				if (g == typeof(List<>) || g == typeof(Dictionary<,>))
					return true;
			}
			if (t.IsInterface || t.IsAbstract || t == typeof(object))
				return false;
			return t.Assembly == engine || t.Assembly != core && t.IsSerializable;
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			// A null value stays null here, whereas Unity's serializer gives a null list or
			// serializable-class field an empty new instance in the clone.
			if (v == null)
				return null;
			Object o = v as Object;
			object mapped;
			if ((object)o != null)
				return map.TryGetValue(o, out mapped) ? mapped : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate)
				return v;
			if (t.IsValueType)
			{
				if (t.Assembly == core || Plain(t))
					return v;
				object box = RuntimeHelpers.GetUninitializedObject(t);
				CopyAll(v, box, map);
				return box;
			}
			// A serializable object reached through two fields stays one shared copy through map,
			// whereas Unity's serializer gives each field its own copy.
			if (map.TryGetValue(v, out mapped))
				return mapped;
			Array array = v as Array;
			if (array != null)
			{
				Array a = Array.CreateInstance(t.GetElementType(), array.Length);
				map[v] = a;
				for (int i = 0; i < array.Length; i++)
					a.SetValue(Copy(array.GetValue(i), map), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				map[v] = list;
				foreach (object item in (IList)v)
					list.Add(Copy(item, map));
				return list;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary dict = (IDictionary)Activator.CreateInstance(t);
				map[v] = dict;
				foreach (DictionaryEntry e in (IDictionary)v)
					dict[Copy(e.Key, map)] = Copy(e.Value, map);
				return dict;
			}
			if (t.Assembly == engine)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				if (copy is Object)
					((Object)copy).NewId();
				map[v] = copy;
				CopyAll(v, copy, map);
				return copy;
			}
			if (t.Assembly != core && t.IsSerializable)
			{
				object copy = New(t);
				map[v] = copy;
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}

		static object New(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			object o = RuntimeHelpers.GetUninitializedObject(t);
			if (o is Object)
				((Object)o).NewId();
			return o;
		}

		static bool Plain(Type t)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && (!f.FieldType.IsValueType || !Plain(f.FieldType)))
					return false;
			return true;
		}

		static void CopyAll(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsDefined(typeof(NoCopyAttribute), false))
						f.SetValue(dst, Copy(f.GetValue(src), map));
		}
	}
}
