// Unity engine stand-in: UnityEngine.EventSystems (event data, EventTrigger entries run on pointer down / up).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
	}

	/// <summary>
	/// Only the pointer-down and pointer-up kinds exist here, with Unity's numbers; Unity's enum
	/// has many more.
	/// </summary>
	public enum EventTriggerType
	{
		PointerDown = 2,
		PointerUp = 3
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerDown;
			public TriggerEvent callback = new TriggerEvent();
		}

		List<Entry> _triggers = new List<Entry>();

		public List<Entry> triggers { get { return _triggers; } }

		public void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in _triggers.ToArray())
				if (entry.eventID == id && entry.callback != null)
					entry.callback.Invoke(eventData);
		}
	}
}
