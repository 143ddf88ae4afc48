/*
 * Tracks a wheel entering the right slot's trigger and finishes its install once the drag code
 * sets _StartInstall. Its shared state is static, and MenusWheelsDragEvent reads and writes it
 * directly. Update measures the drop distance and starts ChangeSprite, which copies the wheel's
 * sprite onto the slot. When both slots hold a sprite, it switches the conveyor to BigArm.
 */
using UnityEngine;
using System.Collections;

public class RightWheelsCollider : MonoBehaviour {
	public GameObject bigCursor;
	public GameObject smallCursor;
	public GameObject LeftWheels;
	public GameObject RightWheels;
	public GameObject G_PartEffect;

	public static bool _StartInstall = false;
	public static CircleCollider2D Right_Trigger;
	public static float RightwheelColliderDis;
	private GameObject WheelsOther;
	private MenusChangeTools Sc_MenusChangeTools;
	public static bool isInstall = false;
	
	void Start ()
	{
		Right_Trigger = transform.GetComponent<CircleCollider2D>();
		Sc_MenusChangeTools = GameObject.Find("Conveyor_Entirety").GetComponent<MenusChangeTools>();
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		// Only objects named 轮1 to 轮10 count as wheels. Any other object that enters or leaves is
		// ignored.
		if(other.transform.name == "轮1" ||  other.transform.name == "轮2" || other.transform.name == "轮3" || other.transform.name == "轮4" || other.transform.name == "轮5" || other.transform.name == "轮6" || other.transform.name == "轮7" || other.transform.name == "轮8" || other.transform.name == "轮9" || other.transform.name == "轮10")
		{
			WheelsOther = other.transform.gameObject;
			isInstall = true;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		// If a second wheel entered after the first, WheelsOther now holds the second, so the
		// first leaving does not clear isInstall.
		if (other.gameObject == WheelsOther) isInstall = false;	
	}
	
	// Update is called once per frame
	void Update () {
		if(isInstall)
		{
			RightwheelColliderDis = Vector3.Distance(WheelsOther.transform.position,transform.position);
			// ChangeSprite clears both flags and disables this component at once, so it starts
			// only once; the coroutine keeps running while the component is disabled.
			if(_StartInstall)
			{
				StartCoroutine(ChangeSprite());
			}
		}
	}
	
	IEnumerator ChangeSprite()
	{
		_StartInstall = false;
		isInstall = false;
		WheelsOther.GetComponent<Collider2D>().enabled = false;
		transform.GetComponent<RightWheelsCollider>().enabled = false;
		// 0.6 s matches the drag code's snap tween.
		yield return new WaitForSeconds(0.6f);
		//添加贴合粒子
		InitPartEffect();
		App.MgrAudio.MultPlay("welding",1f,1f);
		RightWheels.transform.GetComponent<SpriteRenderer>().sprite = WheelsOther.transform.GetComponent<SpriteRenderer>().sprite;
		WheelsOther.SetActive(false);
		bigCursor.SetActive(false);
		smallCursor.SetActive(false);
		IsDrag.IsDraging = false;
		
		// Only when both slots show a sprite does the conveyor move on and the cursor count rise.
		if(LeftWheels.GetComponent<SpriteRenderer>().sprite != null && RightWheels.GetComponent<SpriteRenderer>().sprite != null)
		{
			Sc_MenusChangeTools.tools = MenusChangeTools.Tool.BigArm;
			Sc_MenusChangeTools.isMove = true;
			CursorPosition.cursorCount ++;
		}
	}


	private void InitPartEffect()
	{
		GameObject Effect = Instantiate(G_PartEffect,transform.position,Quaternion.identity) as GameObject;
		// One below the wheel's order so the effect draws behind it.
		Effect.GetComponent<SpriteRenderer>().sortingOrder = RightWheels.transform.GetComponent<SpriteRenderer>().sortingOrder - 1;
		Effect.SetActive(true);
		Destroy(Effect,2f);
	}
}
