using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RalbeVex.UI
{
	/// <summary>
	/// A hit area: calls the handlers registered with Add when a pointer event of their type reaches
	/// this object. A disabled area ignores pointer events.
	/// </summary>
	public class P_EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
	{
		private readonly List<KeyValuePair<P_EventType, Action>> m_Handlers = new List<KeyValuePair<P_EventType, Action>>();

		public void Add<T>(Action<T> handler, T arg, P_EventType type)
		{
			m_Handlers.Add(new KeyValuePair<P_EventType, Action>(type, () => handler(arg)));
		}

		private void Fire(P_EventType type)
		{
			if (!enabled)
			{
				return;
			}
			foreach (var h in m_Handlers.ToArray())
			{
				if (h.Key == type)
				{
					h.Value();
				}
			}
		}

		public void OnPointerDown(PointerEventData eventData) { Fire(P_EventType.OnDown); }
		public void OnPointerUp(PointerEventData eventData) { Fire(P_EventType.OnUp); }
		public void OnPointerClick(PointerEventData eventData) { Fire(P_EventType.OnClick); }
		public void OnPointerEnter(PointerEventData eventData) { Fire(P_EventType.OnEnter); }
		public void OnPointerExit(PointerEventData eventData) { Fire(P_EventType.OnExit); }
	}
}
