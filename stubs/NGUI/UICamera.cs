// Stands in for NGUI's UICamera: the touch on a UI object. There is no ray cast; the host says
// which object a touch is on with Press, Drag, Release and Click, and UICamera sends that object
// the messages NGUI sends (OnPress, OnDragStart, OnDrag, OnClick), which also reach its
// UIEventListener.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The object under the current touch; set by Press.
	public static GameObject hoveredObject;

	static bool s_Dragged;

	// A scene object gets no touch while the main camera's UICamera is disabled (a view is open over
	// the scene); objects under a UIPanel belong to the views' own UI and still do.
	static bool Blocked(GameObject go)
	{
		Camera main = Camera.main;
		UICamera scene = main == null ? null : main.GetComponent<UICamera>();
		return scene != null && !scene.enabled && go.GetComponentInParent<UIPanel>() == null;
	}

	// Host: a finger comes down on go.
	public static void Press(GameObject go)
	{
		if (Blocked(go)) return;
		hoveredObject = go;
		s_Dragged = false;
		go.SendMessage("OnPress", true);
	}

	// Host: the pressed finger moves by delta (screen pixels) over go.
	public static void Drag(GameObject go, Vector2 delta)
	{
		if (Blocked(go)) return;
		if (!s_Dragged)
		{
			s_Dragged = true;
			go.SendMessage("OnDragStart");
		}
		go.SendMessage("OnDrag", delta);
	}

	// Host: the finger lifts off go; it is a click if it did not drag since the press.
	public static void Release(GameObject go)
	{
		if (Blocked(go)) return;
		go.SendMessage("OnPress", false);
		if (!s_Dragged) go.SendMessage("OnClick");
	}

	// Host: a press and release without a drag.
	public static void Click(GameObject go)
	{
		Press(go);
		Release(go);
	}

	// For Host.Reset (a fresh process).
	internal static void Reset()
	{
		hoveredObject = null;
		s_Dragged = false;
	}
}
