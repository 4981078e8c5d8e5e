// Stands in for Unity Analytics (UnityEngine.Analytics): a custom event is printed, not sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value));
			Console.WriteLine("[Analytics] CustomEvent " + customEventName + " {" + data + "}");
		}
	}
}
