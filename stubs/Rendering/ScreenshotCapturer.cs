// Stand-in for the render-to-texture capture (outside rendering code): the texture of the given size is blank,
// handed over at the end of the frame as a capture would be.
using System;
using System.Collections;
using UnityEngine;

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
