/*
 * Lets a menu strip be dragged sideways and, on release, tweens it back inside the range given by
 * the G_Left and G_Right markers measured at start.
 */
using UnityEngine;

public class DragMenus : MonoBehaviour {
	public GameObject G_Left;
	public GameObject G_Right;

	float L;
	float R;

	Vector3 TempV3 = Vector3.zero;

	void Start () {
		L = transform.position.x - G_Left.transform.position.x;
		R = G_Right.transform.position.x - transform.position.x;
	}

	void Update () {

	}

	void OnDrag (Vector2 delta) {
		TempV3.x = transform.position.x + delta.x * 0.016f;
		TempV3.y = transform.position.y;
		TempV3.z = transform.position.z;
		transform.position = TempV3;
	}

	void OnPress (bool Down) {
		if (!Down) {
			if (transform.position.x > 0) {
				TweenPosition.Begin(gameObject , 0.5f, new Vector3(0f, 0f, 0f));
			}
			// Lower bound L - R: with L = 2 and R = 10, a strip released below -8 springs back to
			// x = -8.
			if (transform.position.x < L - R) {
				TweenPosition.Begin(gameObject , 0.5f, new Vector3(L - R, transform.position.y, transform.position.z));
			}
		}
	}
}
