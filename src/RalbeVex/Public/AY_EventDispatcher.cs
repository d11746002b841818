/*
 * Routes named events to handlers through one shared instance, created on first use. AddListener
 * chains handlers per name into a delegate, and Dispatch wraps the name and data in an AY_Event
 * and calls that chain.
 */
using System.Collections.Generic;

namespace RalbeVex.Public
{
	/// <summary>The library's global events (e.g. "adbanner_show", "adinterstitial_hide", "event_receive_item").</summary>
	public class AY_EventDispatcher
	{
		static AY_EventDispatcher instance;
		Dictionary<string, AY_EventHandler> listeners = new Dictionary<string, AY_EventHandler>();

		public static AY_EventDispatcher Instance
		{
			get
			{
				if (instance == null)
					instance = new AY_EventDispatcher();
				return instance;
			}
		}

		public void AddListener(string eventName, AY_EventHandler handler)
		{
			AY_EventHandler handlers;
			listeners.TryGetValue(eventName, out handlers);
			// TryGetValue leaves handlers null for a new name, and null + handler gives just
			// handler, so the first registration starts the chain.
			listeners[eventName] = handlers + handler;
		}

		public void Dispatch(string eventName, object data = null)
		{
			AY_Debug.Log("AY_EventDispatcher: " + eventName + " " + data);
			AY_EventHandler handlers;
			if (listeners.TryGetValue(eventName, out handlers) && handlers != null)
				handlers(new AY_Event(eventName, data));
		}
	}
}
