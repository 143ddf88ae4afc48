/*
 * When either wheel enters this trigger, the left collider is switched off and the right one
 * switched on.
 */
using UnityEngine;

public class EnterLiftbridge : MonoBehaviour {

    public BoxCollider2D L_boxcollider2d;
    public BoxCollider2D R_boxcollider2d;
    void OnTriggerEnter2D(Collider2D other) {
        if (other.transform.name == "轮_R" || other.transform.name == "轮_L") {
            L_boxcollider2d.enabled = false;
            R_boxcollider2d.enabled = true;
        }
    }
}
