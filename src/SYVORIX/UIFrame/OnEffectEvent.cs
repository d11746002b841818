/*
 * UnityEvent with one object argument; Serializable lets the Inspector wire listeners.
 */
using System;
using UnityEngine.Events;

namespace SYVORIX.UIFrame
{
	[Serializable]
	public class OnEffectEvent : UnityEvent<object>
	{
	}
}
