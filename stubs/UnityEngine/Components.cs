// Part of the Unity engine stand-in: built-in components (Camera, Canvas, CanvasGroup, ParticleSystem, AudioSource).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour { }

	public sealed class Canvas : Behaviour
	{
		public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
		public Canvas rootCanvas { get { Canvas c = this; for (Transform t = transform.parent; t != null; t = t.parent) { Canvas p = t.GetComponent<Canvas>(); if (p != null) c = p; } return c; } }
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		[SerializeField] bool m_Interactable = true;
		[SerializeField] bool m_BlocksRaycasts = true;
		[SerializeField] bool m_IgnoreParentGroups;
		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
		public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }

		// Whether the groups above a transform let it take pointer input (raycast) or interaction.
		internal static bool Allows(Transform t, bool raycast)
		{
			for (; t != null; t = t.parent)
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (raycast ? !g.blocksRaycasts : !g.interactable) return false;
					if (g.ignoreParentGroups) return true;
				}
			return true;
		}
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector2 uv0;
		public static UIVertex simpleVert { get { return new UIVertex { color = new Color32(255, 255, 255, 255) }; } }
	}

	public sealed class ParticleSystem : Component
	{
		[SerializeField] float m_Duration = 1f;
		public float duration { get { return m_Duration; } }
		/// <summary>
		/// Play and Stop do nothing here, unlike Unity, which starts and stops emitting particles.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] bool m_Loop;
		bool m_Playing;
		float m_Start;
		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get; set; }
		public bool isPlaying { get { return m_Playing && (m_Loop || m_Clip == null || Time.unscaledTime - m_Start < m_Clip.length); } }
		public void Play() { m_Playing = true; m_Start = Time.unscaledTime; }
		/// <summary>
		/// PlayOneShot does nothing here, unlike Unity, which plays the clip through this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void UnPause() { m_Playing = true; }
	}
}
