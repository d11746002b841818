
namespace RalbeVex_Android
{
	/// <summary>Names on the Java side that the library calls.</summary>
	public static class AY_JavaNames
	{
		public const string UnityPlayer = "com.unity3d.player.UnityPlayer";
		public const string CurrentActivity = "currentActivity";
	}
}
