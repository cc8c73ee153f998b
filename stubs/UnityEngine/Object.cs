// Stand-in for the Unity engine (headless): Object, the base of engine objects, with Unity's fake null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;

		[NoCopy] string objName = "";
		[NoCopy] internal bool destroyed;
		[NoCopy] internal int id = ++lastId;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal void NewId()
		{
			id = ++lastId;
		}

		internal virtual string GetName()
		{
			return objName;
		}

		internal virtual void SetName(string value)
		{
			objName = value;
		}

		internal static bool Alive(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !Alive(a);
			bool bNull = !Alive(b);
			if (aNull || bNull)
			{
				if ((object)a == null)
					return bNull;
				if ((object)b == null)
					return aNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null)
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return id;
		}

		/// <summary>
		/// Uses the short type name, so a GameObject named Box prints as "Box (GameObject)"; Unity
		/// prints the full name, "Box (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (c != null)
				go = c.gameObject;
			if (go != null)
				go.transform.Root().gameObject.keep = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in Engine.gameObjects)
					if (go.IsLive)
						found.Add(go);
			}
			else
			{
				foreach (Component c in Engine.components)
					if (type.IsInstanceOfType(c) && c.gameObject.IsLive)
						found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
	}
}
