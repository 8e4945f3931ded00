/*
 * Maps message names to listener lists; dispatch calls every listener registered under msg.name,
 * in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.quanera.tools
{
	/// <summary>
	/// 消息派發
	/// </summary>
	public class MsgDispatcher
	{
		Dictionary<string, List<Action<Message>>> listenerDc = new Dictionary<string, List<Action<Message>>> ();

		public void addListener (string name, Action<Message> listener)
		{
			if (!listenerDc.ContainsKey (name)) {
				listenerDc [name] = new List<Action<Message>> ();
			}
			// Adding the same listener twice makes it run twice per dispatch.
			listenerDc [name].Add (listener);
		}

		public void removeListener (string name, Action<Message> listener)
		{
			if (listenerDc.ContainsKey (name)) {
				// List.Remove takes out only the first match, so a listener added twice needs two
				// removals.
				listenerDc [name].Remove (listener);
			}
		}

		public void removeAll ()
		{
			listenerDc.Clear ();
		}

		public void dispatch (Message msg)
		{
			// A name with no listeners does nothing.
			if (listenerDc.ContainsKey (msg.name)) {
				// Iterating a copy lets a listener add or remove listeners during dispatch; those
				// changes take effect on the next dispatch.
				foreach (Action<Message> listener in listenerDc [msg.name].ToList ()) {
					listener (msg);
				}
			}
		}
	}
}
