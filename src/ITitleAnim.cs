using UnityEngine;

/// <summary>
/// Animates the play screen's title after its text changes. A behaviour, not an interface, so that
/// the screen's serialized field can hold it.
/// </summary>
public abstract class ITitleAnim : MonoBehaviour
{
	public abstract void AnimWithSize();
}
