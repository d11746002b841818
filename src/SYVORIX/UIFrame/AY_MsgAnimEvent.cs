using System;
using UnityEngine.Events;

namespace SYVORIX.UIFrame
{
	/// <summary>
	/// Raised when a message view's animation has finished.
	/// </summary>
	[Serializable]
	public class AY_MsgAnimEvent : UnityEvent
	{
	}
}
