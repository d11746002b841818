using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Thumbnails of level grids: one pixel per cell, letters opaque and holes clear (no art, so no
/// more than that). Every fetch answers its callback once; cached ones are shared until ClearCache.
/// </summary>
public class LevelThumbnailCreater : MonoBehaviour
{
	private static LevelThumbnailCreater s_Instance;
	private readonly Dictionary<string, Sprite> m_Cache = new Dictionary<string, Sprite>();

	public static LevelThumbnailCreater instance
	{
		get
		{
			if (s_Instance == null)
			{
				GameObject go = new GameObject("LevelThumbnailCreater");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<LevelThumbnailCreater>();
			}
			return s_Instance;
		}
	}

	public void FetchThumbnail(string queue, int mapSize, bool cache, Action<Sprite> callback)
	{
		Sprite sprite;
		if (!m_Cache.TryGetValue(queue, out sprite))
		{
			sprite = Create(queue, mapSize);
			if (cache)
			{
				m_Cache[queue] = sprite;
			}
		}
		callback(sprite);
	}

	public void ClearCache()
	{
		m_Cache.Clear();
	}

	private static Sprite Create(string queue, int mapSize)
	{
		Texture2D tex = new Texture2D(mapSize, mapSize, TextureFormat.RGBA32, false, true);
		Color32[] pixels = new Color32[mapSize * mapSize];
		for (int i = 0; i < pixels.Length && i < queue.Length; ++i)
		{
			bool cell = queue[i] != LevelInfo.PLACEHOLDER_CHAR;
			pixels[i] = new Color32(255, 255, 255, (byte)(cell ? 255 : 0));
		}
		tex.SetPixels32(pixels);
		tex.Apply();
		return Sprite.Create(tex, new Rect(0, 0, mapSize, mapSize), new Vector2(0.5f, 0.5f));
	}
}
