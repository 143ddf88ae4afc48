/*
 * Watches a trigger for a dragged wheel and, once _StartInstall is set while a wheel overlaps,
 * copies that wheel's sprite onto the mounted left wheel, hides the dragged piece and plays a
 * welding effect. Entry and exit track isInstall and the overlapping wheel. Update publishes the
 * distance to that wheel every frame and starts the install coroutine. When both the left and
 * right wheels have sprites, the conveyor menu switches to the big arm tool.
 */
using UnityEngine;
using System.Collections;

public class LeftWheelsCollider : MonoBehaviour {

	public GameObject bigCursor;
	public GameObject smallCursor;

	public GameObject LeftWheels;
	public GameObject RightWheels;
	public GameObject G_PartEffect;

	public static bool _StartInstall = false;
	public static CircleCollider2D Left_Trigger;
	public static float LeftwheelColliderDis;

	public static bool isInstall = false;

	GameObject WheelsOther;
	MenusChangeTools Sc_MenusChangeTools;

	void Start () {
		Left_Trigger = this.transform.GetComponent<CircleCollider2D>();
		Sc_MenusChangeTools = GameObject.Find("Conveyor_Entirety").GetComponent<MenusChangeTools>();
	}

	void OnTriggerEnter2D (Collider2D other) {
		// Only objects named 轮1 to 轮10 count; any other overlapping collider is ignored.
		if (other.transform.name == "轮1" || other.transform.name == "轮2" || other.transform.name == "轮3" || other.transform.name == "轮4" || other.transform.name == "轮5"
			|| other.transform.name == "轮6" || other.transform.name == "轮7" || other.transform.name == "轮8" || other.transform.name == "轮9" || other.transform.name == "轮10") {
			WheelsOther = other.transform.gameObject;
			isInstall = true;
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		// Only the wheel that entered clears the flag by leaving.
		if (other.gameObject == WheelsOther) isInstall = false;
	}

	void Update () {
		if(isInstall){
			LeftwheelColliderDis = Vector3.Distance(WheelsOther.transform.position, transform.position);
			if(_StartInstall){
				// ChangeSprite clears both flags before its first yield and disables this
				// component, so the coroutine starts once per install.
				StartCoroutine( ChangeSprite());
			}
		}
	}

	IEnumerator ChangeSprite () {
		_StartInstall = false;
		isInstall = false;
		WheelsOther.GetComponent<Collider2D>().enabled = false;
		GetComponent<LeftWheelsCollider>().enabled = false;

		yield return new WaitForSeconds(0.6f);
		InitPartEffect();
		App.MgrAudio.MultPlay("welding" , 1.0f , 1.0f);
		LeftWheels.transform.GetComponent<SpriteRenderer>().sprite = WheelsOther.transform.GetComponent<SpriteRenderer>().sprite;
		WheelsOther.SetActive(false);
		bigCursor.SetActive(false);
		smallCursor.SetActive(false);
		IsDrag.IsDraging = false;
		// Advances to the big arm only after both wheel sprites are set.
		if(LeftWheels.GetComponent<SpriteRenderer>().sprite != null && RightWheels.GetComponent<SpriteRenderer>().sprite != null){	
			Sc_MenusChangeTools.tools = MenusChangeTools.Tool.BigArm;
			Sc_MenusChangeTools.isMove = true;
			CursorPosition.cursorCount ++;
		}
	}

	void InitPartEffect () {
		GameObject go = Instantiate(G_PartEffect, transform.position, Quaternion.identity) as GameObject;
		// The effect is drawn one sorting order behind the wheel and removed after two seconds.
		go.GetComponent<SpriteRenderer>().sortingOrder = LeftWheels.transform.GetComponent<SpriteRenderer>().sortingOrder - 1;
		go.SetActive(true);
		Destroy(go, 2.0f);
	}
}
