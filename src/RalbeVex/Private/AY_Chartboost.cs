using RalbeVex.Public;

namespace RalbeVex.Private
{
	// No Chartboost SDK is part of the game: Init only notes that there is none.
	public class AY_Chartboost
	{
		public static void Init()
		{
			AY_Debug.Log("AY_Chartboost Init: no Chartboost ads");
		}
	}
}
