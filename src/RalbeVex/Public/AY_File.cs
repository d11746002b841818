using System.IO;
using UnityEngine;

namespace RalbeVex.Public
{
	public static class AY_File
	{
		/// <summary>Text of the Resources text asset at path, or "" when there is none.</summary>
		public static string ReadFromResources(string path)
		{
			TextAsset asset = Resources.Load<TextAsset>(path);
			return asset != null ? asset.text : string.Empty;
		}

		/// <summary>Text of the file at the app's storage folder + relPath ("/name"), or "".</summary>
		public static string ReadFromFile(string relPath)
		{
			string path = GetInternalStoragePath() + relPath;
			return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
		}

		public static void WriteToFile(string relPath, string content, bool overwrite)
		{
			string path = GetInternalStoragePath() + relPath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			if (overwrite)
				File.WriteAllText(path, content);
			else
				File.AppendAllText(path, content);
		}

		public static void WriteToFileByFullPath(string fullPath, byte[] data)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
			File.WriteAllBytes(fullPath, data);
		}

		public static string GetInternalStoragePath()
		{
			return Application.persistentDataPath;
		}
	}
}
