/*
 * While ifShow is set, the debug view writes this object's RectTransform anchors, positions,
 * offsets and size as GUI labels on every GUI pass.
 */
using UnityEngine;

public class TestRectTransform : MonoBehaviour {

	public bool ifShow;

	/// <summary>
	/// The component is fetched on every access, so each pass does nine lookups.
	/// </summary>
	RectTransform mRect {get{return GetComponent<RectTransform>();}}
	Transform mTran {get{return transform;}}

	void OnGUI()
	{
		if(ifShow)
		{
			GUILayout.Label("anchoredPosition "+mRect.anchoredPosition.ToString());
			GUILayout.Label("anchoredPosition3D "+mRect.anchoredPosition3D.ToString());
			
			GUILayout.Label("anchorMax "+mRect.anchorMax.ToString());
			GUILayout.Label("anchorMin "+mRect.anchorMin.ToString());
			
			GUILayout.Label("localPosition "+mRect.localPosition.ToString());
			GUILayout.Label("position "+mRect.position.ToString());
			
			GUILayout.Label("offsetMax "+mRect.offsetMax.ToString());
			GUILayout.Label("offsetMin "+mRect.offsetMin.ToString());
			
			GUILayout.Label("sizeDelta "+mRect.sizeDelta.ToString());
		}
	}
}
