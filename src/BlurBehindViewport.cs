/*
 * Calls BlurBehind.SetViewport just before the attached camera renders and ResetViewport just
 * after it.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Blur Behind Viewport")]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class BlurBehindViewport : MonoBehaviour {

	void OnPreRender () {
    BlurBehind.SetViewport();
	}

	void OnPostRender () {
    BlurBehind.ResetViewport();
	}
}
