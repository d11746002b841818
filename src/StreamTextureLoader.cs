/*
 * Loads an image stored as a Resources TextAsset and shows it in an Image as a sprite. LoadTexture
 * decodes the bytes into a given texture, optionally bleeds colour into transparent pixels, and
 * caches the result by path in a static map shared by all instances. FetchTexture only reads that
 * map. Load builds a fresh 1x1 texture, fills it through LoadTexture without caching, and wraps it
 * in a full-rect sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StreamTextureLoader : MonoBehaviour
{
	[SerializeField]
	private string m_SpritePath;

	[SerializeField]
	private Image m_DisplayImage;

	[SerializeField]
	private bool m_FixWhiteBorder;

	[SerializeField]
	private bool m_SetNativeSize = true;

	[SerializeField]
	private bool m_LoadOnStart = true;

	/// <summary>
	/// Shared across instances and scenes; entries are never removed.
	/// </summary>
	private static Dictionary<string, Texture2D> cachedDict = new Dictionary<string, Texture2D>();

	private void Start()
	{
		if (m_LoadOnStart)
		{
			Load();
		}
	}

	public void Load()
	{
		// Falls back to an Image on the same object; with neither, Load does nothing.
		if (m_DisplayImage == null)
		{
			m_DisplayImage = GetComponent<Image>();
		}
		if (m_DisplayImage != null)
		{
			Texture2D textureDefault = GetTextureDefault();
			// If the path is missing, the texture stays 1x1 and gives a one-pixel sprite. If
			// another caller already cached the path, the cached texture replaces the new one.
			LoadTexture(m_SpritePath, ref textureDefault, false, m_FixWhiteBorder);
			// The pivot sits at the centre at 100 pixels per unit, and FullRect keeps transparent
			// edges in the mesh.
			m_DisplayImage.sprite = Sprite.Create(textureDefault, new Rect(0f, 0f, textureDefault.width, textureDefault.height), new Vector2(0.5f, 0.5f), 100.0f, 1u, SpriteMeshType.FullRect);
			if (m_SetNativeSize)
			{
				m_DisplayImage.SetNativeSize();
			}
		}
	}

	public static Texture2D GetTextureDefault()
	{
		// The last argument marks the texture as linear rather than sRGB.
		Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA32, false, true);
		texture.filterMode = FilterMode.Bilinear;
		texture.wrapMode = TextureWrapMode.Clamp;
		texture.anisoLevel = 0;
		return texture;
	}

	public static Texture2D FetchTexture(string path)
	{
		if (cachedDict.ContainsKey(path))
		{
			return cachedDict[path];
		}
		return null;
	}

	/// <summary>
	/// A cache hit replaces the caller's texture reference and skips decoding and the border fix;
	/// cache=false only skips storing. A hit returns early, so the same path is never added twice.
	/// </summary>
	public static void LoadTexture(string path, ref Texture2D texture, bool cache = true, bool fixWhiteBorder = true)
	{
		if (cachedDict.ContainsKey(path))
		{
			texture = cachedDict[path];
			return;
		}
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		if (textAsset != null)
		{
			// LoadImage resizes the texture to the decoded image.
			texture.LoadImage(textAsset.bytes);
			if (fixWhiteBorder)
			{
				FixTransparency(texture);
			}
			if (cache)
			{
				cachedDict.Add(path, texture);
			}
		}
	}

	/// <summary>
	/// Gives each fully transparent pixel the RGB of its first neighbour with nonzero alpha,
	/// checked left, right, below, then above, while its alpha stays 0. Filled pixels keep alpha 0,
	/// so TryAdjacent never copies from them and colour spreads only one pixel. Example: a clear
	/// pixel with a clear left neighbour and an opaque red right one becomes red with alpha 0.
	/// </summary>
	private static void FixTransparency(Texture2D texture)
	{
		Color32[] pixels = texture.GetPixels32();
		int width = texture.width;
		int height = texture.height;
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				// Row-major index. Unity's pixel rows start at the bottom, so index - width is the
				// pixel below.
				int index = i * width + j;
				Color32 pixel = pixels[index];
				if (pixel.a != 0)
				{
					continue;
				}
				bool filled = false;
				if (!filled && j > 0)
				{
					filled = TryAdjacent(ref pixel, pixels[index - 1]);
				}
				if (!filled && j < width - 1)
				{
					filled = TryAdjacent(ref pixel, pixels[index + 1]);
				}
				if (!filled && i > 0)
				{
					filled = TryAdjacent(ref pixel, pixels[index - width]);
				}
				if (!filled && i < height - 1)
				{
					filled = TryAdjacent(ref pixel, pixels[index + width]);
				}
				pixels[index] = pixel;
			}
		}
		texture.SetPixels32(pixels);
		texture.Apply();
	}

	/// <summary>
	/// Copies only RGB, leaving the transparent pixel's alpha unchanged.
	/// </summary>
	private static bool TryAdjacent(ref Color32 pixel, Color32 adjacent)
	{
		if (adjacent.a == 0)
		{
			return false;
		}
		pixel.r = adjacent.r;
		pixel.g = adjacent.g;
		pixel.b = adjacent.b;
		return true;
	}
}
