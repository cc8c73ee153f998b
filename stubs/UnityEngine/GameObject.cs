// Stand-in for the Unity engine (headless): GameObject (Unity 3.x activity: `active` is the object's own flag).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NoCopy] internal List<Component> components = new List<Component>();
		[NoCopy] internal bool asset;
		[NoCopy] internal bool keep;
		[NoCopy] Transform tr;
		internal bool activeSelf = true;
		string tagName = "Untagged";
		int layerIndex;

		public GameObject(string name)
		{
			this.name = name;
			Engine.gameObjects.Add(this);
			tr = (Transform)AddComponent(typeof(Transform), false);
		}

		public Transform transform
		{
			get { return tr; }
		}

		public GUITexture guiTexture
		{
			get { return GetComponent<GUITexture>(); }
		}

		public GUIText guiText
		{
			get { return GetComponent<GUIText>(); }
		}

		public string tag
		{
			get { return tagName; }
			set { tagName = value; }
		}

		public int layer
		{
			get { return layerIndex; }
			// Any integer is stored here, unlike Unity, which rejects layers outside 0 to 31.
			set { layerIndex = value; }
		}

		internal bool IsAsset
		{
			get { return tr.Root().gameObject.asset; }
		}

		internal bool IsLive
		{
			get { return !destroyed && activeSelf && !IsAsset; }
		}

		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf == value)
					return;
				activeSelf = value;
				if (destroyed || IsAsset)
					return;
				if (value)
					Engine.Activate(this);
				else
					Engine.Deactivate(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in tr.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T), true);
		}

		internal Component AddComponent(Type type, bool wake)
		{
			// Only the first type named by each RequireComponent is added here; Unity also adds
			// the second and third.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0, wake);
			return Attach(type, wake);
		}

		internal Component Attach(Type type, bool wake)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.components.Add(c);
			if (wake)
				Engine.Wake(c);
			return c;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in tr.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : Component
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					found.Add((T)c);
			foreach (Transform child in tr.children)
				child.gameObject.Collect(found);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Engine.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Engine.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = tr; t != null; t = t.parent)
				received |= Engine.Send(t.gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Engine.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Only a whole-name match is found here, unlike Unity, where a name with slashes is looked
		/// up as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.gameObjects)
				if (go.IsLive && go.name == name)
					return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.gameObjects)
				if (go.IsLive && go.tagName == tag)
					found.Add(go);
			return found.ToArray();
		}
	}
}
