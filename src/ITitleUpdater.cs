using UnityEngine;

/// <summary>
/// Refreshes the play screen's title after a level loads. A behaviour, not an interface, so that
/// the screen's serialized field can hold it.
/// </summary>
public abstract class ITitleUpdater : MonoBehaviour
{
	public abstract void UpdateDisplay();
}
