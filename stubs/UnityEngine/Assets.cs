// Part of the Unity engine stand-in: Resources and assets (text, textures, sprites, audio, fonts, bundles; art is blank).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
		static readonly string[] s_TextExt = { ".json", ".txt", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
		static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg" };

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string key = type.FullName + ":" + path;
			Object o;
			if (s_Cache.TryGetValue(key, out o) && o != null) return o;
			o = LoadUncached(path.Replace('\\', '/').TrimStart('/'), type);
			if (o != null) s_Cache[key] = o;
			return o;
		}
		static Object LoadUncached(string path, Type type)
		{
			string basePath = Path.Combine(Root, path);
			string name = Path.GetFileName(path);
			bool any = type == typeof(Object);
			if ((any || type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type)) && File.Exists(basePath + ".prefab.json"))
			{
				GameObject go = PrefabLoader.Load(basePath + ".prefab.json");
				if (go == null) return null;
				if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
				return go;
			}
			if (any || type == typeof(TextAsset))
				foreach (string e in s_TextExt) if (File.Exists(basePath + e)) return new TextAsset(File.ReadAllBytes(basePath + e)) { name = name };
			// A request for type Object that finds no prefab or text file gets null from Blank, so
			// an image file alone loads nothing here, unlike Unity, which returns whatever asset
			// sits at the path.
			return Blank(type, name, basePath);
		}
		// Art is not rebuilt: a blank texture or sprite (as large as the image file, if any), audio clip or font; null for other types.
		internal static Object Blank(Type type, string name, string file)
		{
			// A texture, sprite, audio clip or font is returned even when no file exists at the
			// path, unlike Unity, where a missing asset gives null.
			if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite))
			{
				Texture2D tex = new Texture2D(4, 4) { name = name };
				if (file != null) foreach (string e in s_ImageExt) if (File.Exists(file + e)) { tex.LoadImage(File.ReadAllBytes(file + e)); break; }
				return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
			}
			if (type == typeof(AudioClip)) return new AudioClip { name = name };
			if (type == typeof(Font)) return new Font(name);
			return null;
		}
		public static T[] LoadAll<T>(string path) where T : Object { List<T> l = new List<T>(); foreach (Object o in LoadAll(path, typeof(T))) l.Add((T)o); return l.ToArray(); }
		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) { Object one = Load(path, type); if (one != null) list.Add(one); return list.ToArray(); }
			SortedSet<string> names = new SortedSet<string>(StringComparer.Ordinal);
			bool art = type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite);
			foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
			{
				if (art && Array.IndexOf(s_ImageExt, Path.GetExtension(f).ToLowerInvariant()) < 0) continue;
				string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
				if (rel.EndsWith(".prefab.json")) rel = rel.Substring(0, rel.Length - 12);
				else rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
				names.Add(rel);
			}
			foreach (string n in names) { Object o = Load(n, type); if (o != null && type.IsInstanceOfType(o)) list.Add(o); }
			return list.ToArray();
		}
		public static Object GetBuiltinResource(Type type, string path) { return type == typeof(Font) ? new Font(path) : Load(path, type); }
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes;
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Decode(m_Bytes); } }
		// UTF-8 text without its byte order mark (also WWW.text).
		internal static string Decode(byte[] b)
		{
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
	}

	public sealed class Texture2D : Texture
	{
		Color32[] m_Pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
		/// <summary>
		/// The format, mip chain and linear arguments are ignored here, unlike Unity, which builds
		/// the texture with them.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) { m_Width = width; m_Height = height; }
		static Texture2D s_White;
		public static Texture2D whiteTexture { get { if (s_White == null) { s_White = new Texture2D(4, 4); s_White.SetPixels32(Fill(16, new Color32(255, 255, 255, 255))); } return s_White; } }
		static Color32[] Fill(int n, Color32 c) { Color32[] a = new Color32[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }
		Color32[] Pixels { get { if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) m_Pixels = new Color32[m_Width * m_Height]; return m_Pixels; } }

		// Reads the image size from PNG or JPEG data; the pixels stay blank.
		public bool LoadImage(byte[] data) { return LoadImage(data, false); }
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			int w, h;
			if (!ImageSize(data, out w, out h)) { m_Width = 8; m_Height = 8; m_Pixels = null; return false; }
			m_Width = w; m_Height = h; m_Pixels = null;
			return true;
		}
		internal static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return true;
			}
			if (d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte m = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = (d[i + 5] << 8) | d[i + 6]; w = (d[i + 7] << 8) | d[i + 8]; return true; }
					i += 2 + len;
				}
			}
			return false;
		}
		public byte[] EncodeToPNG() { return Png(m_Width, m_Height, Pixels); }
		public Color32[] GetPixels32() { return (Color32[])Pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { if (colors != null && colors.Length == m_Width * m_Height) m_Pixels = (Color32[])colors.Clone(); }
		/// <summary>
		/// Apply does nothing here, unlike Unity, which uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		// A PNG file of the given pixels (RGBA, no filter, zlib-compressed).
		static byte[] Png(int w, int h, Color32[] px)
		{
			MemoryStream raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++) { Color32 c = px[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			MemoryStream o = new MemoryStream();
			o.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteBigEndian(ihdr, 0, w); WriteBigEndian(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(o, "IHDR", ihdr); Chunk(o, "IDAT", z.ToArray()); Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}
		static void WriteBigEndian(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
		static void Chunk(Stream o, string type, byte[] data)
		{
			byte[] len = new byte[4]; WriteBigEndian(len, 0, data.Length); o.Write(len, 0, 4);
			byte[] td = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(td, 0); data.CopyTo(td, 4);
			o.Write(td, 0, td.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in td) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
			byte[] c = new byte[4]; WriteBigEndian(c, 0, (int)~crc); o.Write(c, 0, 4);
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight); }
		/// <summary>
		/// The pivot, pixels per unit, extrude and mesh type are dropped and only the texture and
		/// rect are kept, unlike Unity, where the sprite keeps them.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			if (texture == null) return null;
			return new Sprite { texture = texture, rect = rect, name = texture.name };
		}
	}

	/// <summary>
	/// Every clip reports one second as its length here, unlike Unity, where it is the clip's real
	/// duration.
	/// </summary>
	public sealed class AudioClip : Object { public float length { get; internal set; } = 1f; }

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null; }
		// Bundled art is not rebuilt: assets come back as blank placeholders of the asked type.
		public T LoadAsset<T>(string name) where T : Object { return (T)Resources.Blank(typeof(T), name, null); }
		/// <summary>
		/// Unload does nothing here, unlike Unity, which frees the bundle and, when asked, its
		/// loaded assets.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
