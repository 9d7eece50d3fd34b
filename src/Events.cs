using System;
using System.Collections.Generic;

/// <summary>
/// The game's event hub: handlers are registered per event type, and Raise calls those registered
/// for the raised event's type.
/// </summary>
public class Events
{
	public delegate void EventDelegate<T>(T e) where T : GameEvent;

	private static Events eventsInstance = new Events();
	private Dictionary<Type, Delegate> delegates = new Dictionary<Type, Delegate>();

	public static Events instance
	{
		get { return eventsInstance; }
	}

	public void AddListener<T>(EventDelegate<T> del) where T : GameEvent
	{
		Delegate current;
		delegates.TryGetValue(typeof(T), out current);
		delegates[typeof(T)] = Delegate.Combine(current, del);
	}

	public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent
	{
		Delegate current;
		if (delegates.TryGetValue(typeof(T), out current))
		{
			delegates[typeof(T)] = Delegate.Remove(current, del);
		}
	}

	/// <summary>
	/// The handlers are fixed when the call starts, so a handler may remove itself or others.
	/// </summary>
	public void Raise(GameEvent e)
	{
		Delegate handlers;
		if (delegates.TryGetValue(e.GetType(), out handlers) && handlers != null)
		{
			handlers.DynamicInvoke(e);
		}
	}
}
