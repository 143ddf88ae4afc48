/*
 * Holds every pontoon body kinematic from Start, then switches all of them to simulated physics
 * when a collider with either checked name enters this trigger.
 */
using UnityEngine;

public class PontoonEnterEvent : MonoBehaviour {
    public GameObject[] PontoonArray;
    // Use this for initialization
    void Start() {
        for (int i = 0; i < PontoonArray.Length; i++) {
            // Each entry needs a Rigidbody2D, or this access throws.
            PontoonArray[i].GetComponent<Rigidbody2D>().isKinematic = true;
        }
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.name == "轮_R" || other.name == "轮_L") {
                for (int i = 0; i < PontoonArray.Length; i++) {
                    PontoonArray[i].GetComponent<Rigidbody2D>().isKinematic = false;
                }
            }
        };
    }
}
