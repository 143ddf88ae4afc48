/*
 * Slides a bridge sideways when a wheel enters this trigger far enough from the bridge. While the
 * bridge moves, the car is frozen and handed to the animator controller. After a fixed wait the
 * car is unfrozen, the end colliders are swapped and control returns. E_MoveDir records which
 * wheel triggered the move, and ChangeHideState reads it later to pick which collider to open.
 */
using UnityEngine;
using System.Collections;

public class EnterMoveBridge : MonoBehaviour {
    DiggerMove Sc_DiggerMove;
    float F_Distance;
    public enum MoveDir
    {
        Default,
        Left,
        Right
    }
    MoveDir E_MoveDir = MoveDir.Default;
    public GameObject G_Bridge;
    public float F_BridgeOffestX;
    public BoxCollider2D L_boxCollider2d, R_boxCollider2d;
    void Start() {
        Sc_DiggerMove = GameObject.Find("Car").GetComponent<DiggerMove>();
    }
    void OnTriggerEnter2D(Collider2D other) {
        if (other.transform.name == "轮_R") {
            F_Distance = Vector3.Distance(other.transform.position,G_Bridge.transform.position);
		
            // Only entries more than 12 units from the bridge's position move it. For example, a
            // wheel 15 units away starts the move, but one 10 units away does nothing.
            if (F_Distance > 12) {
                // Freezing works by making the body kinematic and fixing both wheels' angles.
                // ChangeHideState undoes exactly these three settings.
                Sc_DiggerMove.G_CarBody.GetComponent<Rigidbody2D>().isKinematic = true;
                for (int i = 0; i < 2; i++) {
                    Sc_DiggerMove.wheels[i].GetComponent<Rigidbody2D>().fixedAngle = true;
                }
                Sc_DiggerMove._ControllerState = DiggerMove.ControllerStates.AnimatorController;
                Sc_DiggerMove._state = DiggerMove.PlayerStates.Idle;
                // A right-wheel entry is stored as Left and moves the bridge by +F_BridgeOffestX.
                // A left-wheel entry is stored as Right and moves it by −F_BridgeOffestX.
                E_MoveDir = MoveDir.Left;
                BridgeMove(E_MoveDir);
            }
        }
        if (other.transform.name == "轮_L") {
            F_Distance = Vector3.Distance(other.transform.position, G_Bridge.transform.position);

            if (F_Distance > 12) {
                Sc_DiggerMove.G_CarBody.GetComponent<Rigidbody2D>().isKinematic = true;
                for (int i = 0; i < 2; i++) {
                    Sc_DiggerMove.wheels[i].GetComponent<Rigidbody2D>().fixedAngle = true;
                }
                Sc_DiggerMove._ControllerState = DiggerMove.ControllerStates.AnimatorController;
                Sc_DiggerMove._state = DiggerMove.PlayerStates.Idle;
                E_MoveDir = MoveDir.Right;
                BridgeMove(E_MoveDir);
            }
        }
    }

    void BridgeMove(MoveDir m) {
        if (m == MoveDir.Left) {
            App.MgrAudio.Play("bridge_1_loop",false,1,1);
            iTween.moveTo(G_Bridge, 3, 0.5f, new Vector3(G_Bridge.transform.localPosition.x + F_BridgeOffestX, G_Bridge.transform.localPosition.y, G_Bridge.transform.localPosition.z), iTween.EasingType.linear);
            StartCoroutine(ChangeHideState());
        }
        else if (m == MoveDir.Right) { 
            App.MgrAudio.Play("bridge_1_loop",false,1,1);
            iTween.moveTo(G_Bridge, 3, 0.5f, new Vector3(G_Bridge.transform.localPosition.x - F_BridgeOffestX, G_Bridge.transform.localPosition.y, G_Bridge.transform.localPosition.z), iTween.EasingType.linear);
            StartCoroutine(ChangeHideState());
        }
    }

     /// <summary>
     /// The 3.5 s wait sets how long the car stays frozen and the loop sound plays.
     /// </summary>
     IEnumerator ChangeHideState() {
        yield return new WaitForSeconds(3.5f);
        App.MgrAudio.Stop("bridge_1_loop");
        Sc_DiggerMove.G_CarBody.GetComponent<Rigidbody2D>().isKinematic = false;
        for (int i = 0; i < 2; i++) {
            Sc_DiggerMove.wheels[i].GetComponent<Rigidbody2D>().fixedAngle = false;
        }
        // The collider on the side the car came from is enabled, and the other one is disabled.
        if (E_MoveDir == MoveDir.Left) {
            L_boxCollider2d.enabled = false;
            R_boxCollider2d.enabled = true;
        } else if (E_MoveDir == MoveDir.Right) {
            L_boxCollider2d.enabled = true;
            R_boxCollider2d.enabled = false;
        }
        Sc_DiggerMove._ControllerState = DiggerMove.ControllerStates.NoneController;
        // If exactly one finger is still on screen, its finger-down is replayed at touch 0's
        // position. That lets a held finger take control again without being lifted.
        if (FingerGestures.Touches.Count == 1)
        {
            Sc_DiggerMove.OnFingerDown(0, FingerGestures.Touches[0].Position);
        }
    }
}
