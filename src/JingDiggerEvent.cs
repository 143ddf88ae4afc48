/*
 * Moves the dragon back and forth between two targets while it is visible, and reacts when a wheel
 * touches it. Visibility events switch the Animator on and off. FixedUpdate walks the dragon only
 * while the walk state plays, and stores that state for the trigger to check.
 */
using UnityEngine;

public class JingDiggerEvent : MonoBehaviour {
    Animator JingDiggerAni;
    public Transform T_Target01;
    public Transform T_Target02;
    float F_Speed = -1.0f;
    AnimatorStateInfo currentState;
    int n;
	void Start () {
        JingDiggerAni = this.transform.GetComponent<Animator>();
        JingDiggerAni.enabled = false;
        // While off screen, the Animator is disabled.
        VisibleEvent.Get(this.gameObject).Event_BecameInvisible += delegate
        {
            JingDiggerAni.enabled = false;
        };
        VisibleEvent.Get(this.gameObject).Event_BecameVisible += delegate {
            JingDiggerAni.enabled = true;
        };
	}

    void FixedUpdate() {
        if (this.renderer.isVisible) {
            currentState = JingDiggerAni.GetCurrentAnimatorStateInfo(0);
            if (currentState.IsName("JingDragon_Walk")) {
                // Translate works in the object's own space, so the rotation set below decides
                // which way each step moves.
                this.transform.Translate(Vector3.right * F_Speed * Time.fixedDeltaTime);
                // Passing T_Target01 on the low-x side sets one rotation, and passing T_Target02
                // on the high-x side resets to identity. Together these keep the dragon patrolling
                // between the two targets.
                if (this.transform.localPosition.x < T_Target01.localPosition.x) {
                    this.transform.localRotation = new Quaternion(0, 180, 0, 0);
                }
                if (this.transform.localPosition.x > T_Target02.localPosition.x) {
                    this.transform.localRotation = Quaternion.identity;
                }
            }
        }
    }


    void OnTriggerEnter2D(Collider2D other) {
        if (other.transform.name == "轮_R" || other.transform.name == "轮_L") {
            // currentState holds the value from the last visible FixedUpdate, so a touch while
            // walking is what counts.
            if(currentState.IsName("JingDragon_Walk")){
                // With ints the range excludes 3, so n is 1 or 2. 1 opens the mouth and plays a
                // roar, and 2 wags the tail.
                n = Random.Range(1, 3);
                switch (n) {
                    case 1:
                        JingDiggerAni.Play("JingDragon_OpenMouth");
                        App.MgrAudio.Play("tyrannosaurus_voice",false,1,1);
                        break;
                    case 2:
                        JingDiggerAni.Play("JingDragon_WagTail");
                        break;
                }
                
            }
        }
    }
}
