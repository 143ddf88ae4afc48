// Stands in for NGUI's tweens: UITweener and TweenPosition, TweenScale, TweenAlpha, TweenRotation.
// A tween is a component on the object it moves. Enabling it plays it from the start, `from` to
// `to`, linearly over `duration` seconds of frame time after `delay`; it lands exactly on `to` and
// then disables itself. Disabling it stops it where it is. Begin reuses the object's tween of that
// kind (so a second Begin replaces the first) and plays it from the current value to the target.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	// Frame times add up in float; a tween due within this much of now counts as due.
	const float Epsilon = 0.0001f;

	public float delay = 0f;
	public float duration = 1f;

	float m_Time;

	protected void OnEnable()
	{
		m_Time = 0f;
	}

	protected void Update()
	{
		m_Time += Time.deltaTime;
		if (m_Time < delay - Epsilon) return;
		bool finished = m_Time >= delay + duration - Epsilon;
		Sample(finished ? 1f : Mathf.Clamp01((m_Time - delay) / duration));
		if (finished) enabled = false;
	}

	// factor runs from 0 to 1; at 1 the value must be exactly `to`.
	protected abstract void Sample(float factor);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.m_Time = 0f;
		tween.enabled = true;
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace = false;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}

	protected override void Sample(float factor)
	{
		value = factor < 1f ? Vector3.Lerp(from, to, factor) : to;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		return Begin(go, duration, pos, false);
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.worldSpace = worldSpace;
		tween.from = tween.value;
		tween.to = pos;
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor)
	{
		transform.localScale = factor < 1f ? Vector3.Lerp(from, to, factor) : to;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		return tween;
	}
}

public class TweenRotation : UITweener
{
	public Quaternion from = Quaternion.identity;
	public Quaternion to = Quaternion.identity;

	protected override void Sample(float factor)
	{
		transform.localRotation = factor < 1f ? Quaternion.Slerp(from, to, factor) : to;
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation tween = Begin<TweenRotation>(go, duration);
		tween.from = go.transform.localRotation;
		tween.to = rot;
		return tween;
	}
}

// Fades the alpha of the object's widget (UISprite, UITexture); an object without one keeps the
// alpha as a plain value.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float m_Alpha = 1f;

	public float value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.alpha : m_Alpha;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.alpha = value; else m_Alpha = value;
		}
	}

	protected override void Sample(float factor)
	{
		value = factor < 1f ? Mathf.Lerp(from, to, factor) : to;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = tween.value;
		tween.to = alpha;
		return tween;
	}
}
