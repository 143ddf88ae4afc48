/*
 * Makes every pontoon body kinematic at Start, and again whenever a collider with either checked
 * name leaves this trigger, freezing the pontoons in place.
 */
using UnityEngine;

public class PontoonExitEvent : MonoBehaviour {
    public GameObject[] PontoonArray;
    // Use this for initialization
    void Start() {
        
        for (int i = 0; i < PontoonArray.Length;i++ ) {
            PontoonArray[i].GetComponent<Rigidbody2D>().isKinematic = true;
        }
        Collider2DEvent.Get(gameObject).Event_TriggerExit2D += (GameObject go, Collider2D other) => {
            if (other.name == "轮_R" || other.name == "轮_L") {
                for (int i = 0; i < PontoonArray.Length; i++) {
                    // Repeated exits are harmless; this only reasserts kinematic.
                    PontoonArray[i].GetComponent<Rigidbody2D>().isKinematic = true;
                }
            }
        };
    }
}
