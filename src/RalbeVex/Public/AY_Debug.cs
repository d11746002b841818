/*
 * Thin wrappers over Unity's Debug logging; LogFormat fills the format with string.Format first,
 * so a placeholder without a matching argument throws FormatException.
 */
using UnityEngine;

namespace RalbeVex.Public
{
	public static class AY_Debug
	{
		public static void Log(object message)
		{
			Debug.Log(message);
		}

		public static void LogWarning(object message)
		{
			Debug.LogWarning(message);
		}

		public static void LogError(object message)
		{
			Debug.LogError(message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Debug.Log(string.Format(format, args));
		}
	}
}
