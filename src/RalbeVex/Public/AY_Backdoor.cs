using System;

namespace RalbeVex.Public
{
	/// <summary>
	/// Debug commands typed in a test scene. A command is the name of one of the game's one-shot
	/// test flags, which it switches on (the game clears it when used).
	/// </summary>
	public static class AY_Backdoor
	{
		static readonly string[] testFlags = { "_win_main_panel_test", "_win_all_panel_test", "_rate_test", "_qu_test", "_non_invitable_friends_test" };

		public static void DealCommand(string command)
		{
			string cmd = (command ?? string.Empty).Trim();
			if (Array.IndexOf(testFlags, cmd) < 0)
				AY_Debug.Log("AY_Backdoor: unknown command \"" + cmd + "\", nothing done");
			else if (AY_BaseGameApp.SetDebugFlag(cmd, true))
				AY_Debug.Log("AY_Backdoor: " + cmd + " = true");
			else
				AY_Debug.Log("AY_Backdoor: no running game took " + cmd + ", nothing done");
		}
	}
}
