/*
 * Routes named events to handlers kept per event name in one static dictionary shared by every
 * caller. A handler added twice runs once per registration, and each removal takes away only the
 * last matching registration. Invoke calls parameterless handlers without the argument and passes
 * arg1 to one-argument handlers; an event name with no listeners does nothing.
 */
using System;
using System.Collections.Generic;

public static class EventManager
{
	private static Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();
	
	public static void AddListener(string eventType, Callback handler)
	{
		Add(eventType, handler);
	}
	
	public static void AddListener(string eventType, Callback<object> handler)
	{
		Add(eventType, handler);
	}
	
	public static void RemoveListener(string eventType, Callback handler)
	{
		Remove(eventType, handler);
	}
	
	public static void RemoveListener(string eventType, Callback<object> handler)
	{
		Remove(eventType, handler);
	}
	
	public static void Invoke(string eventType)
	{
		Invoke(eventType, null);
	}
	
	public static void Invoke(string eventType, object arg1)
	{
		List<Delegate> list;
		if (!listeners.TryGetValue(eventType, out list))
			return;
		
		// Listeners may add or remove listeners while the event is dispatched, so a copy is walked
		// and a listener removed meanwhile is skipped.
		Delegate[] copy = list.ToArray();
		foreach (Delegate handler in copy)
		{
			List<Delegate> current;
			if (!listeners.TryGetValue(eventType, out current) || !current.Contains(handler))
				continue;
			
			Callback simple = handler as Callback;
			if (simple != null)
				simple();
			else
				((Callback<object>)handler)(arg1);
		}
	}
	
	public static void ClearManager()
	{
		listeners.Clear();
	}
	
	private static void Add(string eventType, Delegate handler)
	{
		// Null handlers are dropped here, so Invoke never meets a null entry.
		if (handler == null)
			return;
		List<Delegate> list;
		if (!listeners.TryGetValue(eventType, out list))
		{
			list = new List<Delegate>();
			listeners.Add(eventType, list);
		}
		list.Add(handler);
	}
	
	private static void Remove(string eventType, Delegate handler)
	{
		List<Delegate> list;
		if (handler == null || !listeners.TryGetValue(eventType, out list))
			return;
		// Delegates compare equal by target and method, so a newly made but equal delegate still
		// removes an earlier registration.
		int index = list.LastIndexOf(handler);
		if (index >= 0)
			list.RemoveAt(index);
	}
}
