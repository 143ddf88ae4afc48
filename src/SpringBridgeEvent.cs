/*
 * Runs a spring bridge that compresses under the car's wheels and then launches the car. Wheel
 * entries tween the bridge down (轮_R to -1.32, 轮_L to -1.54) and squash the left and right
 * springs. Update then steps through count. At 0, once the bridge reaches -1.53 or lower, it
 * springs up toward -0.6. At 1, once it passes -1, the car body's rotation is locked and the body
 * is pushed up and right. At 2, near the top, the bridge tweens back to -1.02 and IE_TimeDelay
 * starts. count then stays at 3, so the launch happens once for the life of this component.
 */
using UnityEngine;
using System.Collections;

public class SpringBridgeEvent : MonoBehaviour {
	
	public GameObject bridge;
    public GameObject left;
    public GameObject right;
	private GameObject car;
	private GameObject car_body;
	private int count;
	public float speed;
	
	void Start () {
		car = GameObject.Find("Car");
		car_body = car.GetComponent<DiggerMove>().G_CarBody;
	}
	
	void Update () {
		// Of the two entry tweens, only the 轮_L one (to -1.54) goes below this -1.53 threshold.
		if (bridge.transform.localPosition.y <= -1.53f && count == 0) {
			iTween.scaleTo(left, 0.8f, 0, new Vector3(1,1.2f,1));
			iTween.scaleTo(right, 0.8f, 0, new Vector3(1,1.2f,1));
			iTween.moveTo(bridge, 0.8f, 0, new Vector3(bridge.transform.localPosition.x, -0.6f, bridge.transform.localPosition.z));
			count ++;
		}
		if (count == 1) {
			if (bridge.transform.localPosition.y >= -1f) {
				// A car spinning at 250 or more in either direction gets 12000*speed of upward
				// force instead of 5000*speed; the rightward force is 5000*speed in both cases.
				if (car.GetComponent<DiggerMove>().angularVelocity <= -250f || 
				    car.GetComponent<DiggerMove>().angularVelocity >= 250f) {
					// Rotation is frozen during the launch and unfrozen by IE_TimeDelay 2 s later.
					car_body.rigidbody2D.fixedAngle = true;
					car_body.rigidbody2D.AddForce(Vector2.up * speed * 12000);
					car_body.rigidbody2D.AddForce(Vector2.right * speed * 5000);
				} else {
					car_body.rigidbody2D.fixedAngle = true;
					car_body.rigidbody2D.AddForce(Vector2.up * speed * 5000);
					car_body.rigidbody2D.AddForce(Vector2.right * speed * 5000);
				}								
				count ++;
			}
		}
		if (count == 2) {
			if (bridge.transform.localPosition.y >= -0.61f) {
				iTween.scaleTo(left, 0.5f, 0, new Vector3(1,1,1));
				iTween.scaleTo(right, 0.5f, 0, new Vector3(1,1,1));
				iTween.moveTo(bridge, 0.5f, 0, new Vector3(bridge.transform.localPosition.x, -1.02f, bridge.transform.localPosition.z));
				StartCoroutine(IE_TimeDelay());
				count ++;
			}			
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.transform.name == "轮_R") {
			iTween.scaleTo(left, 0.5f, 0, new Vector3(1, 0.9f, 1));
			iTween.scaleTo(right, 0.5f, 0, new Vector3(1, 0.9f, 1));
			iTween.moveTo(bridge, 0.5f, 0, new Vector3(bridge.transform.localPosition.x, -1.32f, bridge.transform.localPosition.z));
		}
		if (other.transform.name == "轮_L") {
			iTween.scaleTo(left, 0.2f, 0, new Vector3(1, 0.8f, 1));
			iTween.scaleTo(right, 0.2f, 0, new Vector3(1, 0.8f, 1));
			iTween.moveTo(bridge, 0.2f, 0, new Vector3(bridge.transform.localPosition.x, -1.54f, bridge.transform.localPosition.z));
		}
	}

    IEnumerator IE_TimeDelay()
    {
        yield return new WaitForSeconds(2);
        car_body.rigidbody2D.fixedAngle = false;
    }
}
