using System;
using System.Collections.Generic;

/// <summary>
/// Global messages by name. A broadcast calls every listener of that message in the order they
/// were added; a message with no listener does nothing.
/// </summary>
public static class Messenger
{
	private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	#region Listeners

	public static void AddListener(string eventType, Callback handler)
	{
		AddDelegate(eventType, handler);
	}

	public static void AddListener<T>(string eventType, Callback<T> handler)
	{
		AddDelegate(eventType, handler);
	}

	private static void AddDelegate(string eventType, Delegate handler)
	{
		Delegate listeners;
		eventTable.TryGetValue(eventType, out listeners);
		eventTable[eventType] = Delegate.Combine(listeners, handler);
	}

	/// <summary>
	/// Drops every listener, so the objects of a level being unloaded are no longer called.
	/// </summary>
	public static void Cleanup()
	{
		eventTable.Clear();
	}

	#endregion

	#region Broadcast

	public static void Broadcast(string eventType)
	{
		Delegate listeners;
		if (eventTable.TryGetValue(eventType, out listeners))
			((Callback)listeners)();
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		Delegate listeners;
		if (eventTable.TryGetValue(eventType, out listeners))
			((Callback<T>)listeners)(arg1);
	}

	#endregion
}
