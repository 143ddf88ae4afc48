/*
 * Each LateUpdate places the camera two units right of and two units above the car body while
 * isOpenControllerCamera is set. The x value is clamped to the range from leftPos to rightPos.
 */
using UnityEngine;

public class SmothFllowCar : MonoBehaviour {
	private DiggerMove Sc_DiggerMove;
	public float leftPos;
	public float rightPos;
	public float cameraZ;
    public bool isOpenControllerCamera = true;
	

	void Start () {
		Sc_DiggerMove = GameObject.Find("Car").GetComponent<DiggerMove>();
	}
	
	void LateUpdate () {
        if (isOpenControllerCamera)
        {
            // When x is clamped, y and z keep their last values. For example, with leftPos 0 and
            // the body at x = -3, the target is -1, which is at most 0, so x becomes 0 and the
            // height is not followed.
            if (Sc_DiggerMove.G_CarBody.transform.position.x + 2f <= leftPos)
            {
                transform.position = new Vector3(leftPos, transform.position.y, transform.position.z);
            }
            else if (Sc_DiggerMove.G_CarBody.transform.position.x + 2f >= rightPos)
            {
                transform.position = new Vector3(rightPos, transform.position.y, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(Sc_DiggerMove.G_CarBody.transform.position.x + 2f, Sc_DiggerMove.G_CarBody.transform.position.y + 2f, cameraZ);
            }
        }
	}
}
