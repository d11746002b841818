using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// iTween-style tweens. Each tween is an AY_Tween component on its target that removes itself when
/// done; disabling or destroying it stops it. A new tween replaces a running one of the same kind on
/// that target. Keys: "time" (seconds, default 1), "easetype" (EaseType, default linear).
/// </summary>
public class AY_Tween : MonoBehaviour
{
	public enum EaseType { linear, easeInCubic, easeOutBack }

	private enum Kind { Scale, Move, Fade }

	private Kind m_Kind;
	private Vector3 m_From;
	private Vector3 m_To;
	private float m_Time;
	private float m_Elapsed;
	private EaseType m_Ease;
	private bool m_IsLocal;

	/// <summary>
	/// Alternating keys and values, e.g. Hash("x", 1, "time", 0.5f).
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// Keys "x", "y", "z": the target localScale (a missing axis keeps its value).
	/// </summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 s = target.transform.localScale;
		Begin(target, Kind.Scale, s, new Vector3(GetFloat(args, "x", s.x), GetFloat(args, "y", s.y), GetFloat(args, "z", s.z)), args);
	}

	/// <summary>
	/// Keys "position" (Vector3) and "islocal" (moves localPosition instead of position).
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		Vector3 from = isLocal ? target.transform.localPosition : target.transform.position;
		Begin(target, Kind.Move, from, (Vector3)args["position"], args).m_IsLocal = isLocal;
	}

	/// <summary>
	/// Key "alpha": fades the target's CanvasGroup, or its Graphic when it has no CanvasGroup.
	/// </summary>
	public static void UGUIFadeTo(GameObject target, Hashtable args)
	{
		float a = GetAlpha(target);
		Begin(target, Kind.Fade, new Vector3(a, 0, 0), new Vector3(GetFloat(args, "alpha", a), 0, 0), args);
	}

	private static AY_Tween Begin(GameObject target, Kind kind, Vector3 from, Vector3 to, Hashtable args)
	{
		foreach (AY_Tween running in target.GetComponents<AY_Tween>())
		{
			if (running.m_Kind == kind)
			{
				running.enabled = false;
				Destroy(running);
			}
		}
		AY_Tween tween = target.AddComponent<AY_Tween>();
		tween.m_Kind = kind;
		tween.m_From = from;
		tween.m_To = to;
		tween.m_Time = GetFloat(args, "time", 1f);
		tween.m_Ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		return tween;
	}

	private static float GetFloat(Hashtable args, string key, float def)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : def;
	}

	private static float GetAlpha(GameObject target)
	{
		CanvasGroup group = target.GetComponent<CanvasGroup>();
		return group != null ? group.alpha : target.GetComponent<Graphic>().color.a;
	}

	void Update()
	{
		m_Elapsed += Time.deltaTime;
		float p = m_Time > 0 ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;
		Apply(m_From + (m_To - m_From) * Ease(p));
		if (p >= 1f)
		{
			enabled = false;
			Destroy(this);
		}
	}

	private float Ease(float p)
	{
		switch (m_Ease)
		{
		case EaseType.easeInCubic:
			return p * p * p;
		case EaseType.easeOutBack:
			const float s = 1.70158f;
			p -= 1f;
			return p * p * ((s + 1f) * p + s) + 1f;
		default:
			return p;
		}
	}

	private void Apply(Vector3 v)
	{
		if (m_Kind == Kind.Scale)
		{
			transform.localScale = v;
		}
		else if (m_Kind == Kind.Move)
		{
			if (m_IsLocal)
			{
				transform.localPosition = v;
			}
			else
			{
				transform.position = v;
			}
		}
		else
		{
			CanvasGroup group = GetComponent<CanvasGroup>();
			if (group != null)
			{
				group.alpha = v.x;
			}
			else
			{
				Graphic graphic = GetComponent<Graphic>();
				Color c = graphic.color;
				c.a = v.x;
				graphic.color = c;
			}
		}
	}
}
