using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Static helpers of the game. The waits run as coroutines on GameApp.Instance, which lives for the
/// whole run, so static code can use them.
/// </summary>
public static class GameUtils
{
	const string BASE32_DIGITS = "0123456789abcdefghijklmnopqrstuv";

	/// <summary>A base-32 id (digits 0-9 then a-v, any case) as a decimal number; 0 for null, empty or a bad digit.</summary>
	public static int Base32To10(string id)
	{
		int value = 0;
		if (string.IsNullOrEmpty(id))
		{
			return 0;
		}
		foreach (char c in id.ToLowerInvariant())
		{
			int digit = BASE32_DIGITS.IndexOf(c);
			if (digit < 0)
			{
				return 0;
			}
			value = value * 32 + digit;
		}
		return value;
	}

	public static void WaitForFramesDo(int frames, Action action)
	{
		GameApp.Instance.StartCoroutine(ToWaitForFramesDo(frames, action));
	}

	public static void WaitForSecondsDo(float seconds, Action action)
	{
		GameApp.Instance.StartCoroutine(ToWaitForSecondsDo(seconds, action));
	}

	static IEnumerator ToWaitForFramesDo(int frames, Action action)
	{
		for (int i = 0; i < frames; i++)
		{
			yield return null;
		}
		if (action != null)
		{
			action();
		}
	}

	static IEnumerator ToWaitForSecondsDo(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		if (action != null)
		{
			action();
		}
	}
}
