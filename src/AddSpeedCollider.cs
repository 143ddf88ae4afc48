/*
 * When the wheel named 轮_R enters this trigger, pushes the car body of the Car object's DiggerMove
 * to the right by speed and raises its angular drag to 10 to damp spinning.
 */
using UnityEngine;

public class AddSpeedCollider : MonoBehaviour
{
	private DiggerMove Sc_DiggerMove;
	public float speed;

    void Start()
    {
        Sc_DiggerMove = GameObject.Find("Car").GetComponent<DiggerMove>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
		if (other.transform.name == "轮_R") {
            Sc_DiggerMove.G_CarBody.rigidbody2D.AddForce(Vector2.right * speed);
            Sc_DiggerMove.G_CarBody.rigidbody2D.angularDrag = 10f;
        }	
    }
}
