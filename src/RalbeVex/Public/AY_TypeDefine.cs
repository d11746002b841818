using UnityEngine;

namespace RalbeVex.Public{
	public delegate void AY_EmptyHandler();
	public delegate void AY_EventHandler( AY_Event evt);
	/// <summary>
	/// Internal to the library. Each comment names the payload type the event carries.
	/// </summary>
	internal enum AY_EventType
	{
		MusicMuteChange,		//参数 bool
		SoundMuteChange,		//参数 bool
		VolumeChange			//参数 AY_Event.VolumeChange
	}
}
