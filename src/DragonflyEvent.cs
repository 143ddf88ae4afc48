/*
 * Makes a dragonfly drift inside a rectangle of local coordinates while it is visible, and dart to
 * a random nearby point when it is pressed. Visibility events switch the Animator and the looping
 * sound on and off. Update moves it a small step each frame: it reverses and turns around at the x
 * bounds and is pushed back at the y bounds. A press tweens it up to three units on each axis over
 * 0.2 s and sets isChange. That flag pauses Update's drift until IE_MoveTime clears it and stops
 * the quick sound.
 */
using UnityEngine;
using System.Collections;

public class DragonflyEvent : MonoBehaviour
{
    private Animator ani;
    AnimatorStateInfo currentState;
    private Rigidbody2D R_rigidbody2d;
    private float F_FlyDirectionValue;
    public float F_FlyAroundMaxX;
    public float F_FlyAroundMinX;
    public float F_FlyAroundMaxY;
    public float F_FlyAroundMinY;
    private bool isChange;
    private Vector3 v3_target;
    private float F_targetX;
    private float F_targetY;
    private int X;
    private int Y;

	void Start()
	{
		ani = GetComponent<Animator>();
		ani.enabled = false;
		R_rigidbody2d = GetComponent<Rigidbody2D>();
		R_rigidbody2d.isKinematic = true;
        F_FlyDirectionValue = -0.005f;
		VisibleEvent.Get(gameObject).Event_BecameInvisible += () => { 
			ani.enabled = false;
            App.MgrAudio.Stop("dragonfly_loop");
            App.MgrAudio.Stop("dragonfly_quick");
        };
		VisibleEvent.Get(gameObject).Event_BecameVisible += () => { 
			ani.enabled = true; 
            // If the dart sound is still playing when the dragonfly becomes visible, the loop is
            // not started over it.
            if (App.MgrAudio.IsPlaying("dragonfly_quick")) {
                return;
            }
            App.MgrAudio.Play("dragonfly_loop", true, 1f, 1f);
        };
        // onPress fires both on press and release; only the press darts and plays the sound.
        UIEventListener.Get(gameObject).onPress += delegate (GameObject go, bool down) {
            if (!down) return;
            OnPressDragonflyEvent();
            App.MgrAudio.Play("dragonfly_quick", false, 1f, 1f);
        };
	}

    void Update()
    {
        if (renderer.isVisible && !isChange) {
            // Random.Range(-1, 2) gives -1, 0 or 1, and Random.Range(1, 9) gives 1 to 8. Each
            // frame therefore moves it vertically by between -0.04 and 0.04, in steps of 0.005.
            float F_FlyDirectionValue2 = Random.Range(-1, 2) * 0.005f * Random.Range(1, 9);
            if (transform.localPosition.x > F_FlyAroundMaxX) {
                F_FlyDirectionValue = -0.005f;
                transform.localRotation = Quaternion.identity;
            }
            if (transform.localPosition.x < F_FlyAroundMinX) {
                F_FlyDirectionValue = 0.005f;
                // This turns it around to face the rightward travel set on the line above.
                transform.localRotation = new Quaternion(0, 180, 0, 0);
            }
            // Outside the y bounds, the random vertical step is replaced by a fixed, larger 0.05
            // push back inside.
            if (transform.localPosition.y > F_FlyAroundMaxY) { F_FlyDirectionValue2 = -0.05f; }
            if (transform.localPosition.y < F_FlyAroundMinY) { F_FlyDirectionValue2 = 0.05f; }
            Vector3 v3_distance = new Vector3(F_FlyDirectionValue, F_FlyDirectionValue2, 0);
            transform.localPosition += v3_distance;
        }
    }

    void OnPressDragonflyEvent() //按压
    {
        X = Random.Range(-3,4);
        Y = Random.Range(-3, 4);
        // Within 3 units of a bound, the random offset is forced to a full 3 away from that bound
        // instead.
        if (transform.localPosition.x < F_FlyAroundMinX + 3) { X = 3; }
        if (transform.localPosition.x > F_FlyAroundMaxX - 3) { X = -3; }
        if (transform.localPosition.y > F_FlyAroundMaxY - 3) { Y = -3; }
        if (transform.localPosition.y < F_FlyAroundMinY + 3) { Y = 3; }
        F_targetX = transform.localPosition.x + X;
        F_targetY = transform.localPosition.y + Y;
        v3_target = new Vector3(F_targetX, F_targetY, 0);
        TweenPosition.Begin(gameObject,0.2f,v3_target);
        isChange = true;
        StartCoroutine(IE_MoveTime());
    }

    IEnumerator IE_MoveTime()
    {
        // Waits as long as the 0.2 s tween, so Update resumes drifting only after the dart ends.
        yield return new WaitForSeconds(0.2f);
        App.MgrAudio.Stop("dragonfly_quick");
        isChange = false;
    }
}
