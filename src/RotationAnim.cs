using UnityEngine;

/// <summary>
/// Spins its object round z to draw the eye (the reload button on a stuck board).
/// </summary>
public class RotationAnim : MonoBehaviour
{
	[SerializeField] private float m_Speed = 180f;

	private bool m_Rotating;

	public void StartRotate()
	{
		m_Rotating = true;
	}

	public void StopRotate(bool reset)
	{
		m_Rotating = false;
		if (reset)
		{
			transform.localEulerAngles = Vector3.zero;
		}
	}

	private void Update()
	{
		if (m_Rotating)
		{
			transform.localEulerAngles = new Vector3(0f, 0f, transform.localEulerAngles.z - m_Speed * Time.deltaTime);
		}
	}
}
