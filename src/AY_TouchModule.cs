using UnityEngine;
using UnityEngine.EventSystems;

public class AY_TouchModule : TouchInputModule {

	// Use this for initialization
	void Start () {
		// Global setting: from here on, only one touch is reported across the whole application.
		Input.multiTouchEnabled = false;
	}
}
