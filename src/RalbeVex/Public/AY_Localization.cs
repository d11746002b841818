using SimpleJSON;

namespace RalbeVex.Public
{
	/// <summary>Texts by key from Resources/Localization/en.</summary>
	public static class AY_Localization
	{
		static JSONNode texts;

		/// <summary>The text, or "" when the key has none.</summary>
		public static string GetText(string key)
		{
			return GetText(key, string.Empty);
		}

		public static string GetText(string key, string defaultText)
		{
			if (texts == null)
				texts = JSONNode.Parse(AY_File.ReadFromResources("Localization/en")) ?? new JSONClass();
			JSONNode text = texts[key];
			return text == null ? defaultText : text.Value;
		}
	}
}
