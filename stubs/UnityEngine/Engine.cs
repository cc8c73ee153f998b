// Stand-in for the Unity engine (headless): the player loop, messages by name, coroutines, Invoke, Destroy, level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static bool loading;

		static readonly List<MonoBehaviour> toWake = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<Type, Dictionary<string, Message>> methods = new Dictionary<Type, Dictionary<string, Message>>();
		static int endOfFramePhase;
		const double Epsilon = 1e-5;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
			public bool over;
		}

		// ---- the frame ----

		internal static void Frame()
		{
			Time.frames++;
			Input.BeginFrame();
			RunStarts();
			// Only Update runs in this loop; Unity also calls FixedUpdate and LateUpdate each
			// frame, and this stub never calls them.
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && Runs(mb))
					Call(mb, "Update");
			ResumeCoroutines();
			RunInvokes();
			Physics.StepTriggers();
			RunGUI();
			ResumeEndOfFrame();
			ApplyDestroys();
			if (Application.pendingLevel != null)
			{
				string level = Application.pendingLevel;
				Application.pendingLevel = null;
				LoadLevel(level);
			}
			Time.Advance();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					list.Add(mb);
			}
			return list;
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.go.IsLive;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in pendingStart.ToArray())
			{
				if (!Runs(mb))
					continue;
				mb.started = true;
				pendingStart.Remove(mb);
				Call(mb, "Start");
			}
		}

		static void RunGUI()
		{
			List<MonoBehaviour> withGUI = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in Behaviours())
				if (Find(mb.GetType(), "OnGUI") != null)
					withGUI.Add(mb);
			foreach (Event e in GUI.FrameEvents())
			{
				GUI.BeginEvent(e);
				foreach (MonoBehaviour mb in withGUI)
				{
					if (!mb.started || !Runs(mb))
						continue;
					GUI.BeginOnGUI();
					Call(mb, "OnGUI");
				}
			}
			GUI.EndFrame();
		}

		internal static void ApplyDestroys()
		{
			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
		}

		// ---- waking ----

		internal static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken)
				return;
			if (loading)
			{
				toWake.Add(mb);
				return;
			}
			if (c.go.IsLive)
				Awaken(mb);
		}

		static void Awaken(MonoBehaviour mb)
		{
			mb.awoken = true;
			pendingStart.Add(mb);
			Call(mb, "Awake");
			if (Runs(mb))
				Call(mb, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				if (!go.IsLive)
					return;
				if (!mb.awoken)
					Wake(mb);
				else if (mb.enabled)
					Call(mb, "OnEnable");
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				StopCoroutines(mb);
				if (mb.awoken && mb.enabled)
					Call(mb, "OnDisable");
			}
		}

		// ---- messages ----

		class Message
		{
			public MethodInfo[] all;
			public MethodInfo none;
		}

		static Message Lookup(Type type, string name)
		{
			Dictionary<string, Message> byName;
			if (!methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, Message>();
				methods[type] = byName;
			}
			Message found;
			if (byName.TryGetValue(name, out found))
				return found;
			found = new Message();
			found.all = new MethodInfo[0];
			for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
			{
				List<MethodInfo> here = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						here.Add(m);
				if (here.Count > 0)
				{
					found.all = here.ToArray();
					break;
				}
			}
			foreach (MethodInfo m in found.all)
				if (m.GetParameters().Length == 0)
					found.none = m;
			byName[name] = found;
			return found;
		}

		static MethodInfo[] Candidates(Type type, string name)
		{
			return Lookup(type, name).all;
		}

		static MethodInfo Find(Type type, string name)
		{
			return Lookup(type, name).none;
		}

		internal static bool Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null)
				return false;
			Run(mb, m, null);
			return true;
		}

		static void Run(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			object result;
			try
			{
				result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Report(e);
				return;
			}
			// Any method run here that returns IEnumerator is started as a coroutine. Unity
			// accepts the coroutine form only for some messages, such as Start, and logs an error
			// for a coroutine Update.
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
				StartCoroutine(mb, routine);
		}

		internal static void Report(Exception e)
		{
			Host.errors.Add(e.ToString());
			LogError(e.ToString());
		}

		internal static void LogError(string message)
		{
			Host.Log("ERROR: " + message);
		}

		// Calls every script's method of that name (0 or 1 parameter) on a live object; disabled scripts too.
		internal static bool Send(GameObject go, string method, object arg)
		{
			if (!Object.Alive(go) || !go.IsLive)
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed)
					received |= SendTo(mb, method, arg);
			}
			return received;
		}

		// Calls the script's method of that name, with the argument if it takes one that fits; false if it has none.
		static bool SendTo(MonoBehaviour mb, string method, object arg)
		{
			MethodInfo[] found = Candidates(mb.GetType(), method);
			if (found.Length == 0)
				return false;
			MethodInfo none = null;
			MethodInfo one = null;
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
					none = m;
				else if (arg == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(arg))
					one = m;
			}
			if (arg != null && one != null)
				Run(mb, one, new object[] { arg });
			else if (none != null)
				Run(mb, none, null);
			else if (one != null)
				Run(mb, one, new object[] { null });
			else
				LogError("Failed to call function " + method + " of class " + mb.GetType().Name + ": the argument does not fit");
			return true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (mb.destroyed || !mb.go.IsLive)
			{
				LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(mb, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)mb)
					co.done = true;
		}

		static bool OwnerRuns(Coroutine co)
		{
			return !co.owner.destroyed && co.owner.go.IsLive;
		}

		static void Step(Coroutine co)
		{
			while (true)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					Finish(co);
					return;
				}
				if (co.done)
					return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				co.waitFrame = Time.frames;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds)
				{
					co.wait = Coroutine.Wait.Seconds;
					co.until = Time.now + ((WaitForSeconds)y).seconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					co.wait = Coroutine.Wait.EndOfFrame;
					co.waitFrame = endOfFramePhase;
				}
				else if (y is Coroutine && !((Coroutine)y).done)
				{
					co.wait = Coroutine.Wait.Routine;
					co.waitingFor = (Coroutine)y;
				}
				else
					co.wait = Coroutine.Wait.Frame;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			foreach (Coroutine other in coroutines.ToArray())
				if (!other.done && other.wait == Coroutine.Wait.Routine && other.waitingFor == co && OwnerRuns(other))
					Step(other);
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (!OwnerRuns(co))
				{
					co.done = true;
					continue;
				}
				bool due = false;
				if (co.wait == Coroutine.Wait.Frame)
					due = co.waitFrame < Time.frames;
				else if (co.wait == Coroutine.Wait.Seconds)
					due = co.waitFrame < Time.frames && Time.now >= co.until - Epsilon;
				else if (co.wait == Coroutine.Wait.Routine)
					due = co.waitingFor.done;
				if (due)
					Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void ResumeEndOfFrame()
		{
			int phase = ++endOfFramePhase;
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.wait != Coroutine.Wait.EndOfFrame || co.waitFrame >= phase)
					continue;
				if (OwnerRuns(co))
					Step(co);
				else
					co.done = true;
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			Invocation inv = new Invocation();
			inv.target = mb;
			inv.method = method;
			inv.due = Time.now + time;
			inv.repeat = repeat;
			invokes.Add(inv);
		}

		internal static void CancelInvokes(MonoBehaviour mb, string method = null)
		{
			foreach (Invocation inv in invokes)
				if (inv.target == (object)mb && (method == null || inv.method == method))
					inv.over = true;
		}

		static void RunInvokes()
		{
			List<Invocation> due = new List<Invocation>();
			foreach (Invocation inv in invokes)
				if (!inv.over && Time.now >= inv.due - Epsilon)
					due.Add(inv);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (Invocation inv in due)
			{
				if (inv.over || inv.target.destroyed)
				{
					inv.over = true;
					continue;
				}
				if (inv.repeat < 0f)
					inv.over = true;
				else
					inv.due = inv.repeat > 0f ? inv.due + inv.repeat : Time.now;
				if (!Call(inv.target, inv.method))
				{
					LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
					inv.over = true;
				}
			}
			invokes.RemoveAll(i => i.over || i.target.destroyed);
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj)
		{
			if (!Object.Alive(obj))
				return;
			if (obj is Transform)
			{
				LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead.");
				return;
			}
			if (!toDestroy.Contains(obj))
				toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj))
				return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				Gather(go, all);
				foreach (GameObject g in all)
				{
					bool live = g.IsLive;
					foreach (Component k in g.components.ToArray())
						Ending(k, live);
				}
				Transform p = go.transform.parentTransform;
				if (p != null)
					p.children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					foreach (Component k in g.components)
						Unregister(k);
					g.destroyed = true;
					gameObjects.Remove(g);
				}
			}
			else if (c != null)
			{
				if (c is Transform)
					return;
				Ending(c, c.go.IsLive);
				c.go.components.Remove(c);
				Unregister(c);
			}
			else
				obj.destroyed = true;
		}

		static void Gather(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				Gather(child.gameObject, all);
		}

		static void Ending(Component c, bool live)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || !mb.awoken)
				return;
			if (live && mb.enabled)
				Call(mb, "OnDisable");
			Call(mb, "OnDestroy");
		}

		static void Unregister(Component c)
		{
			c.destroyed = true;
			components.Remove(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb);
				CancelInvokes(mb);
				pendingStart.Remove(mb);
			}
		}

		// ---- levels ----

		internal static void LoadLevel(string name)
		{
			Action build;
			if (name == null || !Host.scenes.TryGetValue(name, out build))
			{
				LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Host.Log("LoadLevel " + name);
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null && !go.keep && !go.asset)
					DestroyNow(go);
			ApplyDestroys();
			Application.levelName = name;
			loading = true;
			try
			{
				build();
			}
			catch (Exception e)
			{
				Report(e);
			}
			finally
			{
				loading = false;
			}
			MonoBehaviour[] woken = toWake.ToArray();
			toWake.Clear();
			foreach (MonoBehaviour mb in woken)
				if (!mb.destroyed && !mb.awoken && mb.go.IsLive)
					Awaken(mb);
		}

		internal static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.destroyed && mb.go.IsLive)
					SendTo(mb, "OnApplicationPause", paused);
		}

		internal static void Reset()
		{
			loading = false;
			toWake.Clear();
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null && !go.asset)
					DestroyNow(go);
			ApplyDestroys();
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && !go.IsAsset)
					DestroyNow(go);
			toDestroy.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			invokes.Clear();
			endOfFramePhase = 0;
			Application.pendingLevel = null;
			Application.levelName = "";
			Application.frameRate = -1;
			Time.Reset();
		}
	}
}
