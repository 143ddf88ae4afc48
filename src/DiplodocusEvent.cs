/*
 * Walks the diplodocus between two target transforms while it is visible, with its Animator
 * enabled only while on screen. When a collider named with one of the two checked names enters its
 * trigger, it plays the open-mouth animation. It then pauses movement for 2.2 seconds. An
 * animation event plays its voice sound.
 */
using UnityEngine;
using System.Collections;

public class DiplodocusEvent : MonoBehaviour {
    Animator DiplodocusAni;

    public Transform T_Target01;
    public Transform T_Target02;
    /// <summary>
    /// Negative, so with identity rotation it walks toward negative local x; that is why the bound
    /// rotations are swapped relative to the crocodile.
    /// </summary>
    private float F_Speed = -1;
    private bool isStop = false;
    // Use this for initialization
    void Start() {
        DiplodocusAni = transform.GetComponent<Animator>(); 

        DiplodocusAni.enabled = false;

        VisibleEvent.Get(gameObject).Event_BecameInvisible += () => {
            DiplodocusAni.enabled = false;
        };
        VisibleEvent.Get(gameObject).Event_BecameVisible += () => {
            DiplodocusAni.enabled = true;
        };

        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.transform.name == "轮_R" ||other.transform.name == "轮_L") {
                // Repeated trigger entries during a pause neither replay the animation nor start a
                // second coroutine.
                if (isStop == false) {
                    DiplodocusAni.Play("Violet_DiplodocusOpenMouth");
                    isStop = true;
                    StartCoroutine(IE_StopTime());
                }
            }
        };
    }

    // Update is called once per frame
    void Update() {
        if (renderer.isVisible && isStop == false) {
            transform.Translate(Vector3.right * F_Speed * Time.deltaTime);
            // Past T_Target01 it is turned around; past T_Target02 it resets to identity, where
            // the negative speed carries it back.
            if (transform.localPosition.x < T_Target01.localPosition.x) {
                transform.localRotation = new Quaternion(0, 180f, 0, 0);
            }
            if (transform.localPosition.x > T_Target02.localPosition.x) {
                transform.localRotation = Quaternion.identity;
            }
        }
    }

    IEnumerator IE_StopTime() {
        yield return new WaitForSeconds(2.2f);
        // Update leaves position untouched for these 2.2 seconds.
        isStop = false;
    }

    /// <summary>
    /// An animation event calls this by name.
    /// </summary>
    public void DinoAudio() {
        App.MgrAudio.Play("lambeosaurus_voice", false);
    }
}
