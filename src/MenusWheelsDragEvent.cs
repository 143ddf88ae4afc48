/*
 * Handles pressing and releasing a wheel sprite. A press enlarges it, hides a sibling and marks it
 * dragged. A release snaps it into the first wheel slot whose isInstall is set and whose distance
 * is below 2, checking left before right, or tweens it back. It shares IsDrag's counter and flag,
 * and after an install it enables the parent's first child's collider and isStartShowCollider so
 * that wheel becomes pickable. Update locks dragging once both slot triggers are off.
 */
using UnityEngine;
using System.Collections;

public class MenusWheelsDragEvent : MonoBehaviour {
	private Vector3 _StartPos;
	private  Vector3 _StartScale;
	public enum WheelsPayState
	{
		Free,  //免费
		Pay    //收费
	}
	//默认物体类型
	public WheelsPayState wheelsPayState = WheelsPayState.Free;
	private DiggerDemoSelect Sc_DDS;
	/// <summary>
	/// Set on a press that starts a drag, before the installed check, and cleared on every release.
	/// </summary>
	private GameObject G_DragObject;
	private GameObject _Wheels;
	/// <summary>
	/// Records in Start whether the CircleCollider2D began enabled. Update toggles the collider
	/// only while this is true, so a wheel that starts with it off stays unpickable until an
	/// install sets the flag.
	/// </summary>
	[HideInInspector]
	public bool isStartShowCollider = true;

	void Start () {
		_Wheels = transform.gameObject;
		_StartPos = transform.localPosition;
		_StartScale = transform.localScale;
		// Starts at sorting order 8, and a press raises it to 80 so the dragged wheel draws above
		// the others.
		transform.GetComponent<SpriteRenderer>().sortingOrder = 8;
		Sc_DDS = GameObject.Find("Digger_Select").GetComponent<DiggerDemoSelect>();
		if(transform.GetComponent<CircleCollider2D>().enabled)
			isStartShowCollider = true;
		else
			isStartShowCollider = false;
	}

	void OnPress(bool Down)
	{
		if (Down)
		{
			IsDrag.index++;
			
			App.MgrAudio.MultPlay("factory_press",1f,1f);

			//距离过近情况，size拉大
			if(!IsDrag.IsDraging && IsDrag.index == 1)
			{
				IsDrag.IsDraging = true;
				G_DragObject = transform.gameObject;
				//拖动过程中如果贴合，不需要拖动
				if (_Wheels.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.InstallState)
					return;
				iTween.scaleTo(gameObject, 0.5f, 0f, new Vector3(1.2f,1.2f,1.2f), iTween.EasingType.linear);
				_Wheels.transform.GetComponent<SpriteRenderer>().sortingOrder = 80;
				_Wheels.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.NormalAniState;
				// The parent's second child is hidden when a drag starts, and nothing in this
				// class shows it again.
				_Wheels.transform.parent.GetChild(1).gameObject.SetActive(false);
			}
		}
		else
		{
			// The left slot is checked first, so if both slots report contact, the left one takes
			// the wheel.
			if(LeftWheelsCollider.isInstall)
			{
				//工具贴合状态下大小
				if(LeftWheelsCollider.LeftwheelColliderDis < 2)
				{
					if(wheelsPayState == WheelsPayState.Free)
					{
						// IsDraging is cleared at once, but the release coroutine sets it back to
						// true 0.5 s later because the state ends as InstallState. Disabling the
						// slot trigger also feeds the lock check in Update.
						IsDrag.IsDraging = false;
						LeftWheelsCollider._StartInstall = true;
						LeftWheelsCollider.Left_Trigger.enabled = false;
						// During a drag, the dragged wheel's collider is turned off; without one,
						// this wheel's collider is turned on instead.
						if(G_DragObject != null)
							G_DragObject.GetComponent<CircleCollider2D>().enabled = false;
						else
							_Wheels.transform.GetComponent<CircleCollider2D>().enabled = true;
						_Wheels.transform.parent.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
						_Wheels.transform.parent.GetChild(0).GetComponent<MenusWheelsDragEvent>().isStartShowCollider = true;
						TweenPosition.Begin(gameObject,0.6f,Sc_DDS.T_LeftWheel.position,true);
						iTween.scaleTo(gameObject, 0.6f, 0f, new Vector3(1f,1f,1f), iTween.EasingType.linear);
						_Wheels.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
					
					}

					else if(wheelsPayState == WheelsPayState.Pay)
					{
						// Only a true result installs here. Binding_Left and Backing_Left are the
						// left-slot callbacks passed to CheckUnlockView.
						if((App.MgrScene as MS_Assembly).CheckUnlockView(Binding_Left,Backing_Left))
						{
	
							IsDrag.IsDraging = false;
							LeftWheelsCollider._StartInstall = true;
							LeftWheelsCollider.Left_Trigger.enabled = false;
							if(G_DragObject != null)
								G_DragObject.GetComponent<CircleCollider2D>().enabled = false;
							else
								_Wheels.transform.GetComponent<CircleCollider2D>().enabled = true;
							_Wheels.transform.parent.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
							_Wheels.transform.parent.GetChild(0).GetComponent<MenusWheelsDragEvent>().isStartShowCollider = true;
							TweenPosition.Begin(gameObject,0.6f,Sc_DDS.T_LeftWheel.position,true);
							iTween.scaleTo(gameObject, 0.6f, 0f, new Vector3(1f,1f,1f), iTween.EasingType.linear);
							_Wheels.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
						}
					}
				}
				else
				{
					// The wheel touched the left slot but was 2 or farther away, so _StartInstall
					// is cleared and the wheel returns.
					LeftWheelsCollider._StartInstall = false;
					TweenPosition.Begin(gameObject,0.5f,_StartPos);
					iTween.scaleTo(gameObject, 0.5f, 0f, _StartScale, iTween.EasingType.linear);
					_Wheels.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
				}
			}
			else if(RightWheelsCollider.isInstall)
			{
				//工具贴合状态下大小
				if(RightWheelsCollider.RightwheelColliderDis < 2)
				{

					// Same steps as the left branch, aimed at RightWheelsCollider and
					// T_RightWheel.
					if(wheelsPayState == WheelsPayState.Free)
					{

						IsDrag.IsDraging = false;
						RightWheelsCollider._StartInstall = true;
						RightWheelsCollider.Right_Trigger.enabled = false;
						if(G_DragObject != null)
							G_DragObject.GetComponent<CircleCollider2D>().enabled = false;
						else
							_Wheels.transform.GetComponent<CircleCollider2D>().enabled = true;
						_Wheels.transform.parent.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
						_Wheels.transform.parent.GetChild(0).GetComponent<MenusWheelsDragEvent>().isStartShowCollider = true;
						// 0.6 s matches the wait in RightWheelsCollider.ChangeSprite before it
						// copies this wheel's sprite and hides the wheel.
						TweenPosition.Begin(gameObject,0.6f,Sc_DDS.T_RightWheel.position,true);
						iTween.scaleTo(gameObject, 0.6f, 0f, new Vector3(1f,1f,1f), iTween.EasingType.linear);
						_Wheels.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
					
					}

					else if(wheelsPayState == WheelsPayState.Pay)
					{

						if((App.MgrScene as MS_Assembly).CheckUnlockView(Binding_Right,Backing_Right))
						{
							IsDrag.IsDraging = false;
							RightWheelsCollider._StartInstall = true;
							RightWheelsCollider.Right_Trigger.enabled = false;
							if(G_DragObject != null)
								G_DragObject.GetComponent<CircleCollider2D>().enabled = false;
							else
								_Wheels.transform.GetComponent<CircleCollider2D>().enabled = true;
							_Wheels.transform.parent.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
							_Wheels.transform.parent.GetChild(0).GetComponent<MenusWheelsDragEvent>().isStartShowCollider = true;
							TweenPosition.Begin(gameObject,0.6f,Sc_DDS.T_RightWheel.position,true);
							iTween.scaleTo(gameObject, 0.6f, 0f, new Vector3(1f,1f,1f), iTween.EasingType.linear);
							_Wheels.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
						}
					}
				}
				else
				{
					RightWheelsCollider._StartInstall = false;
					TweenPosition.Begin(gameObject,0.5f,_StartPos);
					iTween.scaleTo(gameObject, 0.5f, 0f, _StartScale, iTween.EasingType.linear);
					_Wheels.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
				}
			}
			else
			{
				TweenPosition.Begin(gameObject,0.5f,_StartPos);
				iTween.scaleTo(gameObject, 0.5f, 0f, _StartScale, iTween.EasingType.linear);
				_Wheels.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
			}
			// Runs after every release branch, together with the two resets below.
			StartCoroutine(IE_OpenDragCollider());
			G_DragObject = null;
			IsDrag.index = 0;
		}
	}
	
	private IEnumerator IE_OpenDragCollider()
	{
		// An installed wheel leaves IsDraging true after 0.5 s, which blocks later presses; any
		// other state clears it.
		yield return new WaitForSeconds(0.5f);
		if(_Wheels.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.InstallState)
			IsDrag.IsDraging = true;
		else
			IsDrag.IsDraging = false;
	}
		
	void Binding_Left()
	{
		IsDrag.IsDraging = false;
		LeftWheelsCollider._StartInstall = true;
		// The slot's Update only calls ChangeSprite while isInstall is true.
		LeftWheelsCollider.isInstall = true;
		LeftWheelsCollider.Left_Trigger.enabled = false;
		if(G_DragObject != null)
			G_DragObject.GetComponent<CircleCollider2D>().enabled = false;
		else
			_Wheels.transform.GetComponent<CircleCollider2D>().enabled = true;
		_Wheels.transform.parent.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
		_Wheels.transform.parent.GetChild(0).GetComponent<MenusWheelsDragEvent>().isStartShowCollider = true;
		TweenPosition.Begin(gameObject,0.6f,Sc_DDS.T_LeftWheel.position,true);
		iTween.scaleTo(gameObject, 0.6f, 0f, new Vector3(1f,1f,1f), iTween.EasingType.linear);
		_Wheels.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
	}
	
	/// <summary>
	/// Right-slot twin of Binding_Left, passed to CheckUnlockView with Backing_Right.
	/// </summary>
	void Binding_Right()
	{
		IsDrag.IsDraging = false;
		RightWheelsCollider._StartInstall = true;
		RightWheelsCollider.isInstall = true;
		RightWheelsCollider.Right_Trigger.enabled = false;
		if(G_DragObject != null)
			G_DragObject.GetComponent<CircleCollider2D>().enabled = false;
		else
			_Wheels.transform.GetComponent<CircleCollider2D>().enabled = true;
		_Wheels.transform.parent.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
		_Wheels.transform.parent.GetChild(0).GetComponent<MenusWheelsDragEvent>().isStartShowCollider = true;
		TweenPosition.Begin(gameObject,0.6f,Sc_DDS.T_RightWheel.position,true);
		iTween.scaleTo(gameObject, 0.6f, 0f, new Vector3(1f,1f,1f), iTween.EasingType.linear);
		_Wheels.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
	}
	
	/// <summary>
	/// Clears both slot flags so the slot's Update stops measuring and cannot start a sprite swap.
	/// </summary>
	void Backing_Left()
	{
		LeftWheelsCollider._StartInstall = false;
		LeftWheelsCollider.isInstall = false;
		TweenPosition.Begin(gameObject,0.5f,_StartPos);
		iTween.scaleTo(gameObject, 0.5f, 0f, _StartScale, iTween.EasingType.linear);
		_Wheels.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
	}
	
	void Backing_Right()
	{
		RightWheelsCollider._StartInstall = false;
		RightWheelsCollider.isInstall = false;
		TweenPosition.Begin(gameObject,0.5f,_StartPos);
		iTween.scaleTo(gameObject, 0.5f, 0f, _StartScale, iTween.EasingType.linear);
		_Wheels.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
	}
	
	void Update(){
		
		if(renderer.isVisible)
		{
			// && binds before ||, so InstallState always turns the collider off and NormalAniState
			// only while IsDraging is set. Both changes are skipped unless isStartShowCollider is
			// true.
			if(IsDrag.IsDraging && _Wheels.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.NormalAniState || _Wheels.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.InstallState)
			{
				if(isStartShowCollider)
					_Wheels.transform.GetComponent<CircleCollider2D>().enabled = false;
			}
			else
			{
				if(isStartShowCollider)
					_Wheels.transform.GetComponent<CircleCollider2D>().enabled = true;
			}

			// Once the install branches have turned off both slot triggers, every visible wheel
			// loses its collider and IsDraging is forced true each frame, so no press can start a
			// drag.
			if(!RightWheelsCollider.Right_Trigger.enabled && !LeftWheelsCollider.Left_Trigger.enabled)
			{
				_Wheels.transform.GetComponent<CircleCollider2D>().enabled = false;
				IsDrag.IsDraging = true;
			}
		}
	}
}
