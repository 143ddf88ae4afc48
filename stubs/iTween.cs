// Stands in for iTween, its old static form moveTo/scaleTo/rotateTo/rotateAdd(target, time, delay,
// value[, easing]). Each call adds an iTween component to the target that waits `delay` seconds of
// frame time, then takes the value from where it is then to the target over `time` seconds, lands
// exactly on it and removes itself. When a tween starts it ends any running tween of the same kind
// (move, scale or rotate) on that object, so a later call replaces an earlier one, while a delayed
// call (DiggerMove's grow-then-shrink) waits for its turn.
// Space: all in local space. The moveTo callers build their targets from localPosition
// (EnterMoveBridge, SpringBridgeEvent, Violt_SpringBridgeEvent, VioltSceneArriveFinishEvent,
// MenusChangeTools' conveyor background); the others (VioltStopPosition's camera, MenusChangeTools'
// parts) move root objects, whose local and world positions agree. scaleTo sets localScale;
// rotateTo and rotateAdd turn localEulerAngles, rotateTo the short way round on each axis.
// Easing: callers name only `linear`, and all tweens here are linear.
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EasingType
	{
		linear,
	}

	enum Kind { Move, Scale, Rotate }

	// Frame times add up in float; a tween due within this much of now counts as due.
	const float Epsilon = 0.0001f;

	Kind m_Kind;
	bool m_Add;
	float m_Duration;
	float m_Delay;
	Vector3 m_Value;

	float m_Time;
	bool m_Running;
	Vector3 m_From;
	Vector3 m_To;

	public static void moveTo(GameObject target, float time, float delay, Vector3 position)
	{
		Launch(target, Kind.Move, false, time, delay, position);
	}

	public static void moveTo(GameObject target, float time, float delay, Vector3 position, EasingType easing)
	{
		Launch(target, Kind.Move, false, time, delay, position);
	}

	public static void scaleTo(GameObject target, float time, float delay, Vector3 scale)
	{
		Launch(target, Kind.Scale, false, time, delay, scale);
	}

	public static void scaleTo(GameObject target, float time, float delay, Vector3 scale, EasingType easing)
	{
		Launch(target, Kind.Scale, false, time, delay, scale);
	}

	public static void rotateTo(GameObject target, float time, float delay, Vector3 rotation, EasingType easing)
	{
		Launch(target, Kind.Rotate, false, time, delay, rotation);
	}

	public static void rotateAdd(GameObject target, float time, float delay, Vector3 amount)
	{
		Launch(target, Kind.Rotate, true, time, delay, amount);
	}

	static void Launch(GameObject target, Kind kind, bool add, float time, float delay, Vector3 value)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_Kind = kind;
		tween.m_Add = add;
		tween.m_Duration = time;
		tween.m_Delay = delay;
		tween.m_Value = value;
	}

	void Update()
	{
		m_Time += Time.deltaTime;
		if (m_Time < m_Delay - Epsilon) return;
		if (!m_Running) Begin();
		bool finished = m_Time >= m_Delay + m_Duration - Epsilon;
		Apply(finished ? m_To : Vector3.Lerp(m_From, m_To, (m_Time - m_Delay) / m_Duration));
		if (finished)
		{
			enabled = false;
			Destroy(this);
		}
	}

	void Begin()
	{
		m_Running = true;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other.m_Running && other.m_Kind == m_Kind)
			{
				other.enabled = false;
				Destroy(other);
			}
		}
		Vector3 current = Current();
		m_To = m_Add ? current + m_Value : m_Value;
		m_From = current;
		if (m_Kind == Kind.Rotate && !m_Add)
		{
			// Start from the angle that is the short way round from the target.
			m_From = new Vector3(m_To.x - Mathf.DeltaAngle(current.x, m_To.x),
			                     m_To.y - Mathf.DeltaAngle(current.y, m_To.y),
			                     m_To.z - Mathf.DeltaAngle(current.z, m_To.z));
		}
	}

	Vector3 Current()
	{
		switch (m_Kind)
		{
			case Kind.Move: return transform.localPosition;
			case Kind.Scale: return transform.localScale;
			default: return transform.localEulerAngles;
		}
	}

	void Apply(Vector3 value)
	{
		switch (m_Kind)
		{
			case Kind.Move: transform.localPosition = value; break;
			case Kind.Scale: transform.localScale = value; break;
			default: transform.localEulerAngles = value; break;
		}
	}
}
