using RalbeVex.Public;

namespace RalbeVex.Private
{
	// No AppLovin SDK is part of the game: Init only notes that there is none.
	public class AY_AppLovin
	{
		public static void Init()
		{
			AY_Debug.Log("AY_AppLovin Init: no AppLovin ads");
		}
	}
}
