using System.Collections;
using UnityEngine;

/// <summary>
/// A bar that slides in with a hint for the player. Open shows it; Close hides it after its exit
/// time, CloseNow at once.
/// </summary>
public class PromptBar : MonoBehaviour
{
	[SerializeField] private float m_CloseTime = 0.3f;

	public void Open()
	{
		StopAllCoroutines();
		gameObject.SetActive(true);
	}

	public void Close()
	{
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(CloseLater());
		}
	}

	public void CloseNow()
	{
		StopAllCoroutines();
		gameObject.SetActive(false);
	}

	private IEnumerator CloseLater()
	{
		yield return new WaitForSeconds(m_CloseTime);
		gameObject.SetActive(false);
	}
}
