/*
 * Breaks open a gem ore once enough of its collider pieces are gone. At Start, colliderCount is
 * the total number of child pieces across all collider groups. When that count drops to 8 or
 * below, every still-active group is hidden with a particle burst, and the gem is scaled up after
 * a delay. ChangeState hands the car back to idle and hides the gem.
 */
using UnityEngine;
using System.Collections;
public class GemsOreEvent : MonoBehaviour {
    GameObject G_Gems;
    GameObject G_Car;
    public GameObject[] G_GemsColliderArray;
    [HideInInspector]
    public int colliderCount = 0;
    GameObject G_go;
    public GameObject G_ParticlePre;
    public Transform Gem_Transform;

    
    void Start() {
        for (int i = 0; i < G_GemsColliderArray.Length; i++) {
            colliderCount = colliderCount + G_GemsColliderArray[i].transform.childCount;
        }
        G_Gems = Gem_Transform.GetChild(0).gameObject;
        G_Car = GameObject.Find("Car");
    }

    void Update() {
		// Setting colliderCount to 40 afterwards stops this block from firing again on the next
		// frame, as long as the count stays above 8.
		if (colliderCount <= 8) {
            for (int i = 0; i < G_GemsColliderArray.Length; i++) {
                if (G_GemsColliderArray[i].gameObject.activeSelf) {
                    G_GemsColliderArray[i].gameObject.SetActive(false);
                    
                    G_go = Instantiate(G_ParticlePre) as GameObject;
                    G_go.transform.parent = this.transform;
                    G_go.transform.position = G_GemsColliderArray[i].transform.position;
                    App.MgrAudio.MultPlay("rocks_hit",1,1);
                    G_go.GetComponent<ParticleSystem>().Play();
                    // Each burst is a fresh particle instance placed at its group and destroyed
                    // after 3 s.
                    Destroy(G_go, 3);
                }
            }
            StartCoroutine(GemsScaleAni());
            colliderCount = 40;
        }
    }

    IEnumerator GemsScaleAni() {
        // With toolIndex 1 or more the total delay is 1.0 s; with toolIndex 0 it is 0.2 s.
        if (G_Car.GetComponent<DiggerMove>().toolIndex >= 1) {
            yield return new WaitForSeconds(0.8f);
        }
        yield return new WaitForSeconds(0.2f);
        App.MgrAudio.Play("gem_big",false,1,1);
        G_Gems.GetComponent<TweenScale>().enabled = true;
    }

    public void ChangeState() {
        G_Car.GetComponent<DiggerMove>()._state = DiggerMove.PlayerStates.Idle;
        G_Car.GetComponent<DiggerMove>()._ControllerState = DiggerMove.ControllerStates.NoneController;
        G_Gems.SetActive(false);
    }
}
