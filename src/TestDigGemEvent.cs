using UnityEngine;

/// <summary>
/// On each gem heap (tag "GemHeap"). DiggerMove reads _Type to stop the car and tilt the tool,
/// plays "Empty" on _GlodAni when the heap is tapped and turns _GemHeapCo off when the dig starts;
/// the back button plays "GemAnimation" and turns the collider on again.
/// </summary>
public class TestDigGemEvent : MonoBehaviour {
	public enum GlodType
	{
		Down,
		Up,
	}
	public GlodType _Type;
	public Animator _GlodAni;
	public Collider2D _GemHeapCo;

	/// <summary>
	/// Called 0.5 s after the tap, before the dig turns _GemHeapCo off: the bodies under the heap
	/// are held where they are, so none falls or is pushed about by the tool while the heap
	/// collider is off.
	/// </summary>
	public void OpenIsKinematic()
	{
		foreach (Rigidbody2D body in GetComponentsInChildren<Rigidbody2D>())
			body.isKinematic = true;
	}

	/// <summary>
	/// Called when the heap is re-armed, after _GemHeapCo is back on: its bodies go back to
	/// physics.
	/// </summary>
	public void CloseIsKinematic()
	{
		foreach (Rigidbody2D body in GetComponentsInChildren<Rigidbody2D>())
			body.isKinematic = false;
	}
}
