using System;
using UnityEngine.Events;

namespace SYVORIX.UIFrame
{
	/// <summary>
	/// Raised every frame of a message view's animation with its progress, 0 to 1.
	/// </summary>
	[Serializable]
	public class AY_MsgAnimUpdateEvent : UnityEvent<float>
	{
	}
}
