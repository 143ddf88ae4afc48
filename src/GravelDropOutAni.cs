/*
 * Makes a single gravel piece sag under the car and then break away. The first right-wheel entry
 * shifts its collider and its first three children down once. When a left wheel leaves while the
 * car's isRight is set, the piece drops its loose children, disables its colliders and hides
 * itself 1 s later. The trigger callbacks only set flags, and Update acts on them.
 */
using UnityEngine;
using System.Collections;

public class GravelDropOutAni : MonoBehaviour {
    bool isDrop;
    int enterCount;
    GameObject car;
    bool startDrop;
    void Start() {
        car = GameObject.Find("Car");
    }

    void Update() {
        // enterCount must be exactly 1, so only the first right-wheel entry sags the piece. The
        // collider center moves down by 0.05 and children 0 to 2 move by fixed offsets.
        if (isDrop && enterCount == 1) {
            this.transform.GetComponent<BoxCollider2D>().center = new Vector2(this.transform.GetComponent<BoxCollider2D>().center.x, this.transform.GetComponent<BoxCollider2D>().center.y - 0.05f);
            this.transform.GetChild(0).transform.localPosition = new Vector3(this.transform.GetChild(0).transform.localPosition.x - 0.02f, this.transform.GetChild(0).transform.localPosition.y - 0.09f, this.transform.GetChild(0).transform.localPosition.z);
            this.transform.GetChild(1).transform.localPosition = new Vector3(this.transform.GetChild(1).transform.localPosition.x + 0.05f, this.transform.GetChild(1).transform.localPosition.y - 0.15f, this.transform.GetChild(1).transform.localPosition.z);
            this.transform.GetChild(2).transform.localPosition = new Vector3(this.transform.GetChild(2).transform.localPosition.x + 0.05f, this.transform.GetChild(2).transform.localPosition.y - 0.07f, this.transform.GetChild(2).transform.localPosition.z);
            isDrop = false;
        }

        // Clearing startDrop right after starting the coroutine means it starts once for each
        // exit.
        if (startDrop) {
            StartCoroutine(GravelDropEvent());
            startDrop = false;
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.transform.name == "轮_R") {
                isDrop = true;
                enterCount += 1;
        }
        
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.transform.name == "轮_L" && car.transform.GetComponent<DiggerMove>().isRight) {
                startDrop = true;
                GravelBridgeEvent.dropCount++;
        }
    }

    IEnumerator GravelDropEvent() {
        this.transform.GetComponent<BoxCollider2D>().enabled = false;
        // As in GravelBridgeEvent, the last child holds the solid collider, and every earlier
        // child falls once made non-kinematic.
        if (this.transform.childCount > 0) {
            this.transform.GetChild(this.transform.childCount - 1).GetComponent<BoxCollider2D>().enabled = false;
            for (int i = 0; i < this.transform.childCount - 1; i++) {
                this.transform.GetChild(i).transform.GetComponent<Rigidbody2D>().isKinematic = false;
            }
            App.MgrAudio.MultPlay("rock_crack",1,1);
        }
        yield return new WaitForSeconds(1f);
        this.transform.gameObject.SetActive(false);
    }
}
