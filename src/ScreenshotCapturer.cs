using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Captures a GameObject into a texture of the given size. Rendering is not rebuilt, so the texture
/// is blank; it is handed over at the end of the frame, as a render-to-texture capture would be.
/// </summary>
public class ScreenshotCapturer : MonoBehaviour
{
	private static ScreenshotCapturer s_Instance;

	public static ScreenshotCapturer instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new GameObject("ScreenshotCapturer").AddComponent<ScreenshotCapturer>();
			}
			return s_Instance;
		}
	}

	public void CaptureGameObject(GameObject target, Vector2 size, bool transparent, Action<Texture2D> callback)
	{
		StartCoroutine(Capture(size, callback));
	}

	private IEnumerator Capture(Vector2 size, Action<Texture2D> callback)
	{
		yield return new WaitForEndOfFrame();
		callback(new Texture2D((int)size.x, (int)size.y, TextureFormat.RGBA32, false));
	}
}
