// Part of the Unity engine stand-in: enums shared by several parts (KeyCode, text and texture settings).
namespace UnityEngine
{
	public enum KeyCode { Escape = 27, Mouse0 = 323 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum SpriteMeshType { FullRect, Tight }
}
