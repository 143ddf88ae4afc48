// Stands in for NGUI's UICamera: the touch on a UI object. There is no ray cast; the host says
// which object a touch is on with Press, Drag, Release and Click, and UICamera sends that object
// the messages NGUI sends (OnPress, OnDragStart, OnDrag, OnClick), which also reach its
// UIEventListener.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The object under the current touch; set by Press.
	public static GameObject hoveredObject;

	// Each touch's pressed object, and whether it has dragged since its press.
	static readonly System.Collections.Generic.Dictionary<GameObject, bool> s_Pressed = new System.Collections.Generic.Dictionary<GameObject, bool>();

	// No touch reaches an inactive object, nor one whose colliders are all switched off (nothing for
	// the ray to hit). A scene object gets no touch while the main camera's UICamera is disabled (a
	// view is open over the scene); objects under a UIPanel belong to the views' own UI and still do.
	static bool Blocked(GameObject go)
	{
		Collider2D[] colliders = go.GetComponents<Collider2D>();
		if (!go.activeInHierarchy || (colliders.Length > 0 && System.Array.TrueForAll(colliders, c => !c.enabled))) return true;
		Camera main = Camera.main;
		UICamera scene = main == null ? null : main.GetComponent<UICamera>();
		return scene != null && !scene.enabled && go.GetComponentInParent<UIPanel>() == null;
	}

	// Host: a finger comes down on go.
	public static void Press(GameObject go)
	{
		if (Blocked(go)) return;
		s_Pressed[go] = false;
		hoveredObject = go;
		go.SendMessage("OnPress", true);
	}

	// Host: the pressed finger moves by delta (screen pixels); as in NGUI, the pressed object gets it.
	public static void Drag(GameObject go, Vector2 delta)
	{
		bool dragged;
		if (!s_Pressed.TryGetValue(go, out dragged)) return;
		if (!dragged)
		{
			s_Pressed[go] = true;
			go.SendMessage("OnDragStart");
		}
		go.SendMessage("OnDrag", delta);
	}

	// Host: the finger lifts off go. The pressed object always hears the release; it is a click if it
	// did not drag since the press and can still be hit.
	public static void Release(GameObject go)
	{
		bool dragged;
		if (!s_Pressed.TryGetValue(go, out dragged)) return;
		s_Pressed.Remove(go);
		go.SendMessage("OnPress", false);
		if (!dragged && !Blocked(go)) go.SendMessage("OnClick");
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
		s_Pressed.Clear();
	}
}
