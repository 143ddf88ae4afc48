/*
 * Tilts G_SkewBridge to follow the wheel 轮_R while either wheel is inside this trigger, and plays
 * a sound when 轮_R enters. OnTriggerStay2D sets isCalculate, OnTriggerExit2D clears it, and Update
 * recomputes the tilt every frame while it is set.
 */
using UnityEngine;

public class BridgeRotateController : MonoBehaviour
{
	public Transform targetPoint;
	public GameObject G_SkewBridge;
	private GameObject CarRightWheels;
	private float angular;
	private float directe;
	private float currentDirecte;
	private float offset;
	private float y;
	private bool isCalculate;
	private float bridgeL = 19f;
	private float H = 5.53f;

    void Start()
    {
        CarRightWheels = GameObject.Find("轮_R");
		Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
			if (other.name == "轮_R") {
				App.MgrAudio.Play("track_change", false, 1f, 1f); //铲车碰撞卡车音效
			}
		};
    }
	
	void Update()
	{
		if (isCalculate) {
			Rotate();
		}
	}

    void Rotate()
    {
		directe = CarRightWheels.transform.position.x - G_SkewBridge.transform.position.x;
        currentDirecte = Mathf.Clamp(directe, 0, bridgeL); //获取距离大小
        // Maps the wheel's horizontal distance past the bridge, clamped to 0..bridgeL, linearly
        // onto 0..H. For example, 9.5 of 19 gives 2.765, so y = -2.68 + 2.765 = 0.085.
        offset = currentDirecte / bridgeL * H; 
        y = -2.68f + offset;
		targetPoint.localPosition = new Vector3(targetPoint.localPosition.x, y, targetPoint.localPosition.z); //计算高度偏移值
		// Vector3.Angle is unsigned (0 to 180), so the result is always applied as a negative z
		// rotation and the bridge tilts one way only.
		angular = Vector3.Angle(targetPoint.localPosition - G_SkewBridge.transform.localPosition, Vector2.right); //计算角度
		G_SkewBridge.transform.localRotation = Quaternion.Euler(0, 0, -angular);
    }
	
	void OnTriggerStay2D(Collider2D other)
	{
		if (other.name == "轮_R" || other.name == "轮_L") {
			isCalculate = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		if (other.name == "轮_R" || other.name == "轮_L") {
			if (isCalculate == false) {
				return;
			}
			isCalculate = false;
		}
	}
}
