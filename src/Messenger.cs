/*
 * Named-event bus: listeners register a delegate under a string, and Broadcast invokes the
 * combined delegate stored under that string. The four classes cover handlers with zero to three
 * arguments, and all of them use the one dictionary from MessengerInternal. Each event name must
 * therefore keep a single signature; broadcasting a name whose stored delegate has another type
 * throws the signature exception. MessengerInternal hooks run before each add, remove and
 * broadcast, and after each remove.
 */
using System;
using System.Collections.Generic;

public static class Messenger
{
	/// <summary>
	/// Reference to the shared table, read once when this type is initialized.
	/// </summary>
	private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

	public static void AddListener(string eventType, Callback handler)
	{
		MessengerInternal.OnListenerAdding(eventType, handler);
		// The indexer read throws if the key is absent, so this relies on the OnListenerAdding
		// call above; a null entry casts to null, and adding a handler to null yields just that
		// handler.
		eventTable[eventType] = (Callback)eventTable[eventType] + handler;
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);
		// Subtracting the last handler stores null under the name; OnListenerRemoved then runs for
		// that name.
		eventTable[eventType] = (Callback)eventTable[eventType] - handler;
		MessengerInternal.OnListenerRemoved(eventType);
	}

	public static void Broadcast(string eventType)
	{
		// Sends with MessengerInternal.DEFAULT_MODE.
		Messenger.Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast(string eventType, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		Delegate d;
		// A name with no entry reaches no listener and returns without error here.
		if (eventTable.TryGetValue(eventType, out d))
		{
			Callback callback = d as Callback;
			// as yields null both for a delegate with other argument types and for a null entry,
			// so either case throws.
			if (callback != null)
			{
				// Multicast invocation runs handlers in the order they were added, and a handler
				// that throws stops the ones after it.
				callback();
			}
			else
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}

/// <summary>
/// Same flow as Messenger, with one argument passed to every handler.
/// </summary>
public static class Messenger<T>
{
	private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

	public static void AddListener(string eventType, Callback<T> handler)
	{
		MessengerInternal.OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
	}

	public static void RemoveListener(string eventType, Callback<T> handler)
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
		MessengerInternal.OnListenerRemoved(eventType);
	}

	public static void Broadcast(string eventType, T arg1)
	{
		Messenger<T>.Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast(string eventType, T arg1, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d))
		{
			Callback<T> callback = d as Callback<T>;
			if (callback != null)
			{
				callback(arg1);
			}
			else
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}

/// <summary>
/// Two-argument form of the same flow, using the same shared table.
/// </summary>
public static class Messenger<T, U>
{
	private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

	public static void AddListener(string eventType, Callback<T, U> handler)
	{
		MessengerInternal.OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
	}

	public static void RemoveListener(string eventType, Callback<T, U> handler)
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
		MessengerInternal.OnListenerRemoved(eventType);
	}

	public static void Broadcast(string eventType, T arg1, U arg2)
	{
		Messenger<T, U>.Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d))
		{
			Callback<T, U> callback = d as Callback<T, U>;
			if (callback != null)
			{
				callback(arg1, arg2);
			}
			else
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}

/// <summary>
/// Three-argument form of the same flow, using the same shared table.
/// </summary>
public static class Messenger<T, U, V>
{
	private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

	public static void AddListener(string eventType, Callback<T, U, V> handler)
	{
		MessengerInternal.OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
	}

	public static void RemoveListener(string eventType, Callback<T, U, V> handler)
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
		MessengerInternal.OnListenerRemoved(eventType);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, V arg3)
	{
		Messenger<T, U, V>.Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d))
		{
			Callback<T, U, V> callback = d as Callback<T, U, V>;
			if (callback != null)
			{
				callback(arg1, arg2, arg3);
			}
			else
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}
