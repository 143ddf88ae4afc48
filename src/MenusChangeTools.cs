/*
 * Runs a conveyor sequence one step at a time. Setting tools to a Tool value makes MoveMenus,
 * polled from Update, slide the next part to the origin while the previous part and the conveyor
 * background slide left by the same gap. After F_TempTime, ShowHide finishes the step. During a
 * move the shared IsDrag.IsDraging flag stays true, and Update switches the part colliders from
 * that flag every frame. isMove lets each step fire only once and is cleared when the tweens
 * start; Init is the shown code that sets it true again.
 */
using UnityEngine;
using System.Collections;

public class MenusChangeTools : MonoBehaviour {
	/// <summary>
	/// Parts in sequence order; the x gaps between neighbours are measured in Init, so their scene
	/// positions at Start set the spacing used for every later step.
	/// </summary>
	public GameObject G_CarBody, G_Wheels, G_BigArm, G_SmallArm, G_TopTool;
	public GameObject G_ConveyorBG;
	[HideInInspector]
	public int MenusIndex;		//当前是哪一个工具菜单
	[HideInInspector]
	public Tool tools;
	[HideInInspector]
	public bool isMove;
	/// <summary>
	/// 小车身与轮子的距离
	/// </summary>
	private float F_Wheels;
	/// <summary>
	/// 轮子与大臂的距离
	/// </summary>
	private float F_BigArm;
	/// <summary>
	/// 大臂与小臂的距离
	/// </summary>
	private float F_SmallArm;
	/// <summary>
	/// 小臂与顶部工具的距离
	/// </summary>
	private float F_TopTool;
	/// <summary>
	/// 移动零件所需要的时间
	/// </summary>
	private float F_TempTime;

	/// <summary>
	/// 移动过的零件记录
	/// </summary>
	private GameObject _TempGo;

	/// <summary>
	/// Each value after Body brings in the named part and retires the one before it; Eixt sends the
	/// last part off to x = -25 without bringing in a new one.
	/// </summary>
	public enum Tool
	{
		Body = 0,
		Wheels = 1,
		BigArm = 2,
		SmallArm = 3,
		TopTool = 4,
		Eixt = 5,
	}

	void Start () {
		Init();
	}

	/// <summary>
	/// Must run while the parts are still at their designed spacing, because each gap is read from
	/// current world positions; it also re-arms isMove so the current tool value fires again.
	/// </summary>
	public void Init()
	{
		isMove = true;
		// Example: body at x = 0 and wheels at x = 10 give F_Wheels = 10, later used to place the
		// wheels 10 to the right of wherever the body is.
		F_Wheels = G_Wheels.transform.position.x - G_CarBody.transform.position.x;
		F_BigArm = G_BigArm.transform.position.x - G_Wheels.transform.position.x;
		F_SmallArm = G_SmallArm.transform.position.x - G_BigArm.transform.position.x;
		F_TopTool = G_TopTool.transform.position.x - G_SmallArm.transform.position.x;
	}

	/// <summary>
	/// A move or a drag anywhere keeps the four part colliders off until the shared flag clears.
	/// </summary>
	void Update () {
		MoveMenus();
		if(IsDrag.IsDraging == true )
		{
			HideCollider();
		}else
		{
			ShowCollider();
		}
	}

	private void MoveMenus()
	{
		switch(tools)
		{
			case Tool.Body:
				if(isMove == true)
				{
					// Sets the time of what Play returns to 1.5 so the conveyor sound starts part
					// way into the clip.
					App.MgrAudio.Play("factory_conveyor1", false, 1, 1).time = 1.5f;
					IsDrag.IsDraging = true;
					HideCollider();
					F_TempTime = 2;
					G_ConveyorBG.transform.parent = transform;
					iTween.moveTo(G_CarBody, F_TempTime, 0, new Vector3(0,0,0), iTween.EasingType.linear);
					// Shifts the background left by the body's local x, so both travel the same
					// distance.
					iTween.moveTo(G_ConveyorBG, F_TempTime, 0, new Vector3(G_ConveyorBG.transform.localPosition.x - G_CarBody.transform.localPosition.x, 0,0), iTween.EasingType.linear);
					StartCoroutine(ShowHide());
					isMove = false;
				}
				break;
			case Tool.Wheels:
				if(isMove == true)
				{
					App.MgrAudio.MultPlay("factory_conveyor1", 1,1);
					HideCollider();
					IsDrag.IsDraging = true;
					G_Wheels.SetActive(true);
					F_TempTime = 3.5f;
					G_ConveyorBG.transform.parent = transform;
					G_Wheels.transform.position = new Vector3(G_CarBody.transform.position.x + F_Wheels, 0,0);
					// Target is the body's x minus the wheels' x, which is -F_Wheels. With
					// F_Wheels = 10 and the body at 0, the wheels start at 10 and go to 0 while
					// the body goes from 0 to -10, so both move 10 left together over 3.5 seconds.
					iTween.moveTo(G_CarBody, F_TempTime, 0, new Vector3(G_CarBody.transform.position.x - G_Wheels.transform.position.x, 0,0), iTween.EasingType.linear);
					iTween.moveTo(G_Wheels, F_TempTime, 0, new Vector3(0,0,0), iTween.EasingType.linear);
					
					iTween.moveTo(G_ConveyorBG, F_TempTime, 0, new Vector3(G_ConveyorBG.transform.localPosition.x - G_Wheels.transform.localPosition.x, 0,0), iTween.EasingType.linear);
					G_CarBody.GetComponent<BoxCollider2D>().enabled = false;
					// Kept so ShowHide can deactivate the part that scrolled off.
					_TempGo = G_CarBody;
					StartCoroutine(ShowHide());
					// Stops later Update calls from restarting the tweens while tools keeps the
					// same value.
					isMove = false;
				}
				break;
			case Tool.BigArm:
				if(isMove == true)
				{
					App.MgrAudio.MultPlay("factory_conveyor1", 1, 1);
					HideCollider();
					IsDrag.IsDraging = true;
					G_BigArm.SetActive(true);
					F_TempTime = 3.5f;
					G_ConveyorBG.transform.parent = transform;
					G_BigArm.transform.position = new Vector3(G_Wheels.transform.position.x + F_BigArm, 0,0);
					iTween.moveTo(G_Wheels, F_TempTime, 0, new Vector3(G_Wheels.transform.position.x - G_BigArm.transform.position.x, 0,0), iTween.EasingType.linear);
					iTween.moveTo(G_BigArm, F_TempTime, 0, new Vector3(0,0,0), iTween.EasingType.linear);
					iTween.moveTo(G_ConveyorBG, F_TempTime, 0, new Vector3(G_ConveyorBG.transform.localPosition.x - G_BigArm.transform.localPosition.x, 0,0), iTween.EasingType.linear);
					G_Wheels.GetComponent<BoxCollider2D>().enabled = false;
					_TempGo = G_Wheels;
					StartCoroutine(ShowHide());
					isMove = false;
				}
				break;
			case Tool.SmallArm:
				if(isMove == true)
				{
					App.MgrAudio.MultPlay("factory_conveyor1", 1, 1);
					HideCollider();
					IsDrag.IsDraging = true;
					G_SmallArm.SetActive(true);
					F_TempTime = 3.5f;
					G_ConveyorBG.transform.parent = transform;
					G_SmallArm.transform.position = new Vector3(G_BigArm.transform.position.x + F_SmallArm, 0,0);
					iTween.moveTo(G_BigArm, F_TempTime, 0, new Vector3(G_BigArm.transform.position.x - G_SmallArm.transform.position.x, 0,0), iTween.EasingType.linear);
					iTween.moveTo(G_SmallArm, F_TempTime, 0, new Vector3(0,0,0), iTween.EasingType.linear);
					iTween.moveTo(G_ConveyorBG, F_TempTime, 0, new Vector3(G_ConveyorBG.transform.localPosition.x - G_SmallArm.transform.localPosition.x, 0,0), iTween.EasingType.linear);
					G_BigArm.GetComponent<BoxCollider2D>().enabled = false;
					_TempGo = G_BigArm;
					StartCoroutine(ShowHide());
					isMove = false;
				}
				break;
			case Tool.TopTool:
				if(isMove == true)
				{
					App.MgrAudio.MultPlay("factory_conveyor1", 1, 1);
					IsDrag.IsDraging = true;
					G_TopTool.SetActive(true);
					F_TempTime = 3.5f;
					G_ConveyorBG.transform.parent = transform;
					G_TopTool.transform.position = new Vector3(G_SmallArm.transform.position.x + F_TopTool, 0,0);
					iTween.moveTo(G_SmallArm, F_TempTime, 0, new Vector3(G_SmallArm.transform.position.x - G_TopTool.transform.position.x, 0,0), iTween.EasingType.linear);
					iTween.moveTo(G_TopTool, F_TempTime, 0, new Vector3(0,0,0), iTween.EasingType.linear);
					iTween.moveTo(G_ConveyorBG, F_TempTime, 0, new Vector3(G_ConveyorBG.transform.localPosition.x - G_TopTool.transform.localPosition.x, 0,0), iTween.EasingType.linear);
					G_SmallArm.GetComponent<BoxCollider2D>().enabled = false;
					_TempGo = G_SmallArm;
					StartCoroutine(ShowHide());
					isMove = false;
				}
				break;
			case Tool.Eixt:
				if(isMove == true)
				{
					App.MgrAudio.MultPlay("factory_conveyor1", 1, 1);
					F_TempTime = 3.5f;
					G_ConveyorBG.transform.parent = transform;
					iTween.moveTo(G_TopTool, F_TempTime, 0, new Vector3(-25, 0,0), iTween.EasingType.linear);
					iTween.moveTo(G_ConveyorBG, F_TempTime, 0, new Vector3(G_ConveyorBG.transform.localPosition.x - 25, 0,0), iTween.EasingType.linear);
					StartCoroutine(ShowHide());
					isMove = false;
				}
				break;
		}
	}
	/// <summary>
	/// Covers the body, wheels, big arm and small arm; the top tool's collider is not touched.
	/// </summary>
	public void HideCollider()
	{
		G_CarBody.GetComponent<BoxCollider2D>().enabled = false;
		G_BigArm.GetComponent<BoxCollider2D>().enabled = false;
		G_SmallArm.GetComponent<BoxCollider2D>().enabled = false;
		G_Wheels.GetComponent<BoxCollider2D>().enabled = false;
	}
	public void ShowCollider()
	{
		G_CarBody.GetComponent<BoxCollider2D>().enabled = true;
		G_BigArm.GetComponent<BoxCollider2D>().enabled = true;
		G_SmallArm.GetComponent<BoxCollider2D>().enabled = true;
		G_Wheels.GetComponent<BoxCollider2D>().enabled = true;
	}

	/// <summary>
	/// Waits out the move, then finishes the step for whatever tools holds at that moment. It turns
	/// the colliders back on, clears the drag flag and hides the previous part. It also reparents
	/// the background under the part now at the origin, so the background moves with that part in
	/// the next step.
	/// </summary>
	private IEnumerator ShowHide()
	{
		yield return new WaitForSeconds(F_TempTime);
		switch(tools)
		{
			case Tool.Body:
				ShowCollider();
				IsDrag.IsDraging = false;
				G_ConveyorBG.transform.parent = G_CarBody.transform;
				break;
			case Tool.Wheels:
				ShowCollider();
				_TempGo.SetActive(false);
				IsDrag.IsDraging = false;
				G_ConveyorBG.transform.parent = G_Wheels.transform;
				break;
			case Tool.BigArm:
				ShowCollider();
				_TempGo.SetActive(false);
				IsDrag.IsDraging = false;
				G_ConveyorBG.transform.parent = G_BigArm.transform;
				break;
			case Tool.SmallArm:
				ShowCollider();
				_TempGo.SetActive(false);
				IsDrag.IsDraging = false;
				G_ConveyorBG.transform.parent = G_SmallArm.transform;
				break;
			case Tool.TopTool:
				ShowCollider();
				_TempGo.SetActive(false);
				IsDrag.IsDraging = false;
				G_ConveyorBG.transform.parent = G_TopTool.transform;
				break;
			case Tool.Eixt:
				IsDrag.IsDraging = false;
				G_ConveyorBG.transform.parent = transform;
			break;
		}
	}
}
