/*
 * Walks the crocodile back and forth between two target transforms, but only while it is on
 * screen. Its Animator runs only while the object is visible. A click during the walk state plays
 * a fall animation and a water sound. It also sets isStop, which halts movement until a 2.8 second
 * coroutine clears it. An animation event plays the opening sound.
 */
using UnityEngine;
using System.Collections;

public class CrocodileEvent : MonoBehaviour {
    Animator crocodileAnimator;
    AnimatorStateInfo currentState;
    public Transform T_Target01;
    public Transform T_Target02;
    private bool isStop = false;
    private float F_Speed = 1;

    // Use this for initialization
    void Start() {
        crocodileAnimator = transform.GetComponent<Animator>();

        // Starts off; the visibility callbacks below switch it on and off with on-screen state.
        crocodileAnimator.enabled = false;

        VisibleEvent.Get(gameObject).Event_BecameInvisible += () => {
            crocodileAnimator.enabled = false;
        };
        VisibleEvent.Get(gameObject).Event_BecameVisible += () => {
            crocodileAnimator.enabled = true;
        };

        UIEventListener.Get(gameObject).onClick += (GameObject go) => {
            currentState = crocodileAnimator.GetCurrentAnimatorStateInfo(0);
            // Clicks in any other state, including during the fall, are ignored, so no second
            // coroutine starts.
            if (currentState.IsName("CrocodileAni_walk")) {
                crocodileAnimator.Play("CrocodileAni_Fall");
                App.MgrAudio.Play("water_1", false);
                isStop = true; 
                StartCoroutine(IE_StopTime());
            }
        };
    }

    // Update is called once per frame
    void Update() {
        if (renderer.isVisible && isStop == false) {
            // Translate defaults to local space, so the rotation set at each bound decides which
            // way it walks next.
            transform.Translate(Vector3.right * F_Speed * Time.deltaTime);
            // Left of T_Target01 it resets to identity and heads toward T_Target02; past
            // T_Target02 it is turned around.
            if (transform.localPosition.x < T_Target01.localPosition.x) {
                transform.localRotation = Quaternion.identity;
            }
            if (transform.localPosition.x > T_Target02.localPosition.x) {
                transform.localRotation = new Quaternion(0, 180f, 0, 0);
            }
        }
    }

    /// <summary>
    /// An animation event calls this by name.
    /// </summary>
    public void Crocodile_Open() {
        App.MgrAudio.Play("crocodile_open", false);
    }
    IEnumerator IE_StopTime() {
        yield return new WaitForSeconds(2.8f);
        // Movement resumes only after 2.8 seconds have passed, since Update checks isStop.
        isStop = false;
    }
}
