/*
 * A spring bridge that launches the car. A wheel entering the active side freezes the body's
 * rotation, the bridge dips and springs up with sounds, a sideways and upward force throws the
 * car, and then the active side swaps. Only one of the two box colliders is enabled at a time,
 * starting with the right one.
 */
using UnityEngine;
using System.Collections;

public class Violt_SpringBridgeEvent : MonoBehaviour {
    public GameObject G_Bridge;
    public GameObject G_Left;
    public GameObject G_Right;

    public BoxCollider2D L_boxcollider2d;
    public BoxCollider2D R_boxcollider2d;

    public float F_Speed;
    public float F_SpeedRate;

    private bool IsRight = true;


    private DiggerMove Sc_DiggerMove;

	void Start () {
        Sc_DiggerMove = GameObject.Find("Car").GetComponent<DiggerMove>();
        L_boxcollider2d.enabled = false;
        R_boxcollider2d.enabled = true;
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // The test reads this object's own name. The instance on L_boxcollider2d answers only to
        // 轮_L and pushes left; any other instance answers to 轮_R and pushes right.
        if(transform.name == "L_boxcollider2d")
        {
            if(other.transform.name == "轮_L")
            {
                IsRight = false;
                StartCoroutine(SeesawAniEvent());
            }
        }
        else if(other.transform.name == "轮_R")
        {
            IsRight = true;
            StartCoroutine(SeesawAniEvent());
        }  
    }

    IEnumerator SeesawAniEvent()
    {
        // Locking rotation stops the body turning during the bounce; it is released once the force
        // has been applied.
        Sc_DiggerMove.G_CarBody.GetComponent<Rigidbody2D>().fixedAngle = true;
        yield return new WaitForSeconds(0.1f);

        iTween.moveTo(G_Bridge, 0.4f, 0, new Vector3(G_Bridge.transform.localPosition.x, -1.4f, G_Bridge.transform.localPosition.z));
        iTween.scaleTo(G_Left, 0.4f, 0, new Vector3(1f, 0.85f, 1f));
        iTween.scaleTo(G_Right, 0.4f, 0, new Vector3(1f, 0.85f, 1f));

        yield return new WaitForSeconds(0.2f);

        App.MgrAudio.Play("spring_boing", false, 1, 1);

        iTween.moveTo(G_Bridge, 0.5f, 0, new Vector3(G_Bridge.transform.localPosition.x, 0f, G_Bridge.transform.localPosition.z));
        iTween.scaleTo(G_Left, 0.5f, 0, new Vector3(1f, 1.52f, 1f));
        iTween.scaleTo(G_Right, 0.5f, 0, new Vector3(1f, 1.52f, 1f));

        yield return new WaitForSeconds(0.2f);

        if(IsRight)
        {
            // The force is F_Speed × 500 sideways and F_Speed × F_SpeedRate × 500 upward. For
            // example, F_Speed 2 and a rate of 1.5 give 1000 and 1500.
            Sc_DiggerMove.G_CarBody.rigidbody2D.AddForce(Vector2.right * F_Speed * 500);
            Sc_DiggerMove.G_CarBody.rigidbody2D.AddForce(Vector2.up * F_Speed * F_SpeedRate * 500); 
        }
        else
        {
            Sc_DiggerMove.G_CarBody.rigidbody2D.AddForce(-Vector2.right * F_Speed * 500);
            Sc_DiggerMove.G_CarBody.rigidbody2D.AddForce(Vector2.up * F_Speed * F_SpeedRate * 500); 
        }

        yield return new WaitForSeconds(0.3f);

        App.MgrAudio.Play("spring_hit", false, 1, 1);

        iTween.moveTo(G_Bridge, 0.3f, 0, new Vector3(G_Bridge.transform.localPosition.x, -1f, G_Bridge.transform.localPosition.z));
        iTween.scaleTo(G_Left, 0.3f, 0, new Vector3(1f, 1f, 1f));
        iTween.scaleTo(G_Right, 0.3f, 0, new Vector3(1f, 1f, 1f));

        // This arms the first wheel so its next collision plays the landing sound once.
        Sc_DiggerMove.wheels[0].GetComponent<WheelsCollder2DEvent>().isOpen = true;

        Sc_DiggerMove.G_CarBody.GetComponent<Rigidbody2D>().fixedAngle = false;

        yield return new WaitForSeconds(0.3f);

        // After a launch to the right, the left collider takes over, so the next bounce must come
        // from the other side.
        if(IsRight)
        {
            L_boxcollider2d.enabled = true;
            R_boxcollider2d.enabled = false;
        }
        else
        {
            L_boxcollider2d.enabled = false;
            R_boxcollider2d.enabled = true; 
        }
        
    }
}
