// Replacement for the Android plug-in's event kit (UnionAssets.FLE): named events carrying one data object, and the dispatcher on an object.
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE {

	/// <summary>One dispatched event: its name and what it carries.</summary>
	public class CEvent {
		public readonly string name;
		public readonly object data;

		public CEvent(string name, object data) {
			this.name = name;
			this.data = data;
		}
	}

	public delegate void DataEventHandlerFunction(CEvent e);

	/// <summary>Keeps listeners by event name (a listener added twice is kept once) and calls them, in the order added, on dispatch.</summary>
	public class EventDispatcher : MonoBehaviour {
		readonly Dictionary<string, List<DataEventHandlerFunction>> listeners = new Dictionary<string, List<DataEventHandlerFunction>>();

		public void addEventListener(string eventName, DataEventHandlerFunction handler) {
			List<DataEventHandlerFunction> list;
			if (!listeners.TryGetValue(eventName, out list))
				listeners[eventName] = list = new List<DataEventHandlerFunction>();
			if (!list.Contains(handler))
				list.Add(handler);
		}

		/// <summary>Calls the listeners of eventName on this frame; listeners added meanwhile wait for the next dispatch.</summary>
		public void dispatch(string eventName, object data = null) {
			List<DataEventHandlerFunction> list;
			if (!listeners.TryGetValue(eventName, out list))
				return;
			CEvent e = new CEvent(eventName, data);
			foreach (DataEventHandlerFunction handler in list.ToArray())
				handler(e);
		}
	}
}
