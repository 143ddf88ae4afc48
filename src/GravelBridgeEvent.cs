/*
 * After a right wheel enters, waits 5 s, then breaks every active gravel group. It drops each
 * group's loose pieces and removes its blocking collider. One second later it hides all groups,
 * and one second after that it destroys this object. Each group's last child must hold the
 * blocking BoxCollider2D, and every earlier child must have a Rigidbody2D.
 */
using UnityEngine;
using System.Collections;

public class GravelBridgeEvent : MonoBehaviour {
    public GameObject[] gravels;
    /// <summary>
    /// This count is incremented by GravelDropOutAni when a left wheel leaves a gravel piece while
    /// the car's isRight is set.
    /// </summary>
    public static int dropCount = 0;
    void OnTriggerEnter2D(Collider2D other) {
        if (other.transform.name == "轮_R") {
            StartCoroutine(TimeAdd());
        }
    }

    IEnumerator TimeAdd() {
        yield return new WaitForSeconds(5f);
        for (int i = 0; i < gravels.Length; i++) {
            if (gravels[i].activeSelf) {
               
                // The crack sound plays only for groups whose collider was still enabled.
                if (gravels[i].transform.GetChild(gravels[i].transform.childCount-1).GetComponent<BoxCollider2D>().enabled) {
                    gravels[i].transform.GetChild(gravels[i].transform.childCount - 1).GetComponent<BoxCollider2D>().enabled = false;
                    App.MgrAudio.MultPlay("rock_crack",1,1);
                }
                for (int j = 0; j < gravels[i].transform.childCount-1; j++) {
                    gravels[i].transform.GetChild(j).GetComponent<Rigidbody2D>().isKinematic = false;
                }
            }
        }
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < gravels.Length; i++) {
            if (gravels[i].activeSelf) {
                gravels[i].SetActive(false);
            }
        }
        yield return new WaitForSeconds(1.0f);
        Destroy(this.transform.gameObject);
    }
}
