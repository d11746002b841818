using UnityEngine;

/// <summary>
/// Blur image effect. Rendering is not rebuilt: it keeps the viewport (normalized rect) the blur
/// source is read from, which BlurBehindViewport narrows to its camera while that camera renders.
/// </summary>
public class BlurBehind : MonoBehaviour
{
	public static Rect viewport = new Rect(0f, 0f, 1f, 1f);

	public static void SetViewport()
	{
		viewport = Camera.current.rect;
	}

	public static void ResetViewport()
	{
		viewport = new Rect(0f, 0f, 1f, 1f);
	}
}
