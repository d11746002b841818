using System.Collections.Generic;
using RalbeVex.Public;

/// <summary>
/// Built-in defaults of the appparams/gameparams keys the game reads, used when the config has no value.
/// </summary>
public static class ParamsUtils
{
	static readonly Dictionary<string, object> defaults = new Dictionary<string, object>()
	{
		{ "levelup_reward", 2 },
		{ "levelup_reward_per", "1" },
		{ "dp_reward_hint", 1 },
		{ "share_gift_hint", 1 },
		{ "sol_cost_hint", 3 },
		{ "qu_enable", 1 },
		{ "qu_reward", 3 },
		{ "process_fix_ver", 0 },
		{ "tutorial_levels", "1,2" },
		{ "level_size_prompt", "2-3" },
		{ "req_rate_packs", "2,3" },
	};

	public static T GetDefault<T>(string key)
	{
		object value;
		if (defaults.TryGetValue(key, out value) && value is T)
			return (T)value;
		AY_Debug.LogWarning("ParamsUtils: no " + typeof(T).Name + " default for " + key);
		return default(T);
	}
}
