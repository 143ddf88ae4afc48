// Stands in for the FingerGestures plugin: the touch screen as a device. The host feeds it with
// FingerDown, FingerMove and FingerUp; it keeps the fingers that are down in Touches and raises
// OnFingerDown, OnFingerDragMove (with the move since the last position), OnFingerUp (with the
// time held) and OnTap (a finger lifted without having moved). Like a touch device it reports its
// first finger (finger 0) as the mouse: Input.mousePosition follows it.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
	public delegate void TapEventHandler(Vector2 fingerPos, int tapCount);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;
	public static event FingerDragMoveEventHandler OnFingerDragMove;
	public static event TapEventHandler OnTap;

	public class Finger
	{
		public int Index;
		public Vector2 Position;
		internal float DownTime;
		internal bool Moved;
	}

	// The fingers that are down, in the order they came down.
	public static readonly List<Finger> Touches = new List<Finger>();

	// Host: finger comes down at pos (screen pixels).
	public static void FingerDown(int fingerIndex, Vector2 pos)
	{
		Finger f = new Finger();
		f.Index = fingerIndex;
		f.Position = pos;
		f.DownTime = Time.time;
		Touches.Add(f);
		if (fingerIndex == 0) Input.mousePosition = pos;
		if (OnFingerDown != null) OnFingerDown(fingerIndex, pos);
	}

	// Host: a finger that is down moves to pos.
	public static void FingerMove(int fingerIndex, Vector2 pos)
	{
		Finger f = Touches.Find(t => t.Index == fingerIndex);
		Vector2 delta = pos - f.Position;
		f.Position = pos;
		if (delta != Vector2.zero) f.Moved = true;
		if (fingerIndex == 0) Input.mousePosition = pos;
		if (OnFingerDragMove != null) OnFingerDragMove(fingerIndex, pos, delta);
	}

	// Host: a finger that is down lifts at pos. It has left Touches when OnFingerUp is raised
	// (DiggerMove hands steering to the finger still down when Touches.Count is 1).
	public static void FingerUp(int fingerIndex, Vector2 pos)
	{
		Finger f = Touches.Find(t => t.Index == fingerIndex);
		Touches.Remove(f);
		if (fingerIndex == 0) Input.mousePosition = pos;
		if (OnFingerUp != null) OnFingerUp(fingerIndex, pos, Time.time - f.DownTime);
		if (!f.Moved && OnTap != null) OnTap(pos, 1);
	}

	// For Host.Reset (a fresh process): no fingers down, no handlers left from destroyed scripts.
	internal static void Reset()
	{
		Touches.Clear();
		OnFingerDown = null;
		OnFingerUp = null;
		OnFingerDragMove = null;
		OnTap = null;
	}
}
