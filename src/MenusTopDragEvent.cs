/*
 * Handles pressing and releasing a top tool sprite. A press enlarges the tool and marks it as
 * dragged. A release either snaps it onto the slot or tweens it back to where it started. It
 * shares static state with IsDrag (a press counter and a dragging flag) and with TopToolCollider
 * (isInstall, topColliderDis, _StartInstall). The tool's MenusStateController.toolState records
 * the phase, and Update and a delayed coroutine read it to switch the collider and the shared
 * dragging flag.
 */
using UnityEngine;
using System.Collections;

public class MenusTopDragEvent : MonoBehaviour {
	/// <summary>
	/// Local position and scale captured in Start, used as the return target whenever a release
	/// does not install the tool.
	/// </summary>
	private Vector3 _StartPos;
	private  Vector3 _StartScale;
	public enum ToolPayState
	{
		Free,
		Pay
	}
	public ToolPayState toolPayState = ToolPayState.Free;
	private DiggerDemoSelect Sc_DDS;
	private GameObject _Tool;
	
	void Start () {
		_StartPos = transform.localPosition;
		_StartScale = transform.localScale;
		_Tool = transform.gameObject;
		Sc_DDS = GameObject.Find("Digger_Select").GetComponent<DiggerDemoSelect>();
	}
	
	void OnPress(bool Down)
	{
		if (Down)
		{
			// Counts presses until the next release resets it to 0, so only the first press (index
			// 1) can start a drag.
			IsDrag.index++;
			
			App.MgrAudio.MultPlay("factory_press",1f,1f);
			
			//距离过近情况，size拉大
			if(!IsDrag.IsDraging && IsDrag.index == 1)
			{
				// IsDraging is shared, so while it stays set no later press can start a drag.
				IsDrag.IsDraging = true;
				//拖动过程中如果贴合，不需要拖动
				if (_Tool.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.InstallState)
					return;
				// Non-installed tools grow to 1.2 over 0.5 s and are drawn at sorting order 80,
				// above the menu.
				iTween.scaleTo(gameObject, 0.5f, 0f, new Vector3(1.2f,1.2f,1.2f), iTween.EasingType.linear);
				
				_Tool.transform.GetComponent<SpriteRenderer>().sortingOrder = 80;
				_Tool.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.NormalAniState;
			}
		}
		else
		{
			if(TopToolCollider.isInstall)
			{
				//工具贴合状态下大小
				if(TopToolCollider.topColliderDis < 2)
				{

					// Reached only when topColliderDis is below 2. For example, 1.5 lands here
					// while 2.0 takes the else branch that returns the tool. The collider is
					// disabled so the installed tool can't be grabbed again.
					if(toolPayState == ToolPayState.Free)
					{

						TopToolCollider._StartInstall = true;
						_Tool.transform.GetComponent<PolygonCollider2D>().enabled = false;
						_Tool.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
						// The target is the slot's world position with the last flag set, while
						// the return tweens use the local _StartPos without it.
						TweenPosition.Begin(gameObject,0.6f,Sc_DDS.T_Tool.position,true);
						iTween.scaleTo(gameObject, 0.6f, 0f, new Vector3(1f,1f,1f), iTween.EasingType.linear);
						iTween.rotateTo(gameObject, 0.6f, 0f, new Vector3(0f,0f,-43.41989f), iTween.EasingType.linear);
					}

					else if(toolPayState == ToolPayState.Pay)
					{
						// The install runs here only if CheckUnlockView returns true. Binding and
						// Backing, which repeat the install and the return, are handed to it as
						// callbacks.
						if((App.MgrScene as MS_Assembly).CheckUnlockView(Binding,Backing))
						{
							TopToolCollider._StartInstall = true;
							_Tool.transform.GetComponent<PolygonCollider2D>().enabled = false;
							_Tool.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
							TweenPosition.Begin(gameObject,0.6f,Sc_DDS.T_Tool.position,true);
							iTween.scaleTo(gameObject, 0.6f, 0f, new Vector3(1f,1f,1f), iTween.EasingType.linear);
							iTween.rotateTo(gameObject, 0.6f, 0f, new Vector3(0f,0f,-43.41989f), iTween.EasingType.linear);
						}

					}


				}
				else
				{
					TopToolCollider._StartInstall = false;
					TweenPosition.Begin(gameObject,0.6f,_StartPos);
					iTween.scaleTo(gameObject, 0.5f, 0f, _StartScale, iTween.EasingType.linear);
					_Tool.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
				}
			}
			else
			{
				TweenPosition.Begin(gameObject,0.5f,_StartPos);
				iTween.scaleTo(gameObject, 0.5f, 0f, _StartScale, iTween.EasingType.linear);
				_Tool.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
			}
			// Runs on every release, after the snap or return has started.
			StartCoroutine(IE_OpenDragCollider());
			IsDrag.index = 0;
		}
	}
	
	private IEnumerator IE_OpenDragCollider()
	{
		// Waits 0.5 s, the length of the return tweens. An installed tool then leaves IsDraging
		// true, so the press check keeps refusing new drags; otherwise the flag is cleared.
		yield return new WaitForSeconds(0.5f);
		if(_Tool.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.InstallState)
			IsDrag.IsDraging = true;
		else
			IsDrag.IsDraging = false;
		
	}

	private void Binding()
	{
		TopToolCollider._StartInstall = true;
		_Tool.transform.GetComponent<PolygonCollider2D>().enabled = false;
		_Tool.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
		TweenPosition.Begin(gameObject,0.6f,Sc_DDS.T_Tool.position,true);
		iTween.scaleTo(gameObject, 0.6f, 0f, new Vector3(1f,1f,1f), iTween.EasingType.linear);
		iTween.rotateTo(gameObject, 0.6f, 0f, new Vector3(0f,0f,-43.41989f), iTween.EasingType.linear);
	}

	private void Backing()
	{
		TopToolCollider._StartInstall = false;
		TweenPosition.Begin(gameObject,0.6f,_StartPos);
		iTween.scaleTo(gameObject, 0.5f, 0f, _StartScale, iTween.EasingType.linear);
		_Tool.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
	}

	void Update()
	{
		if(renderer.isVisible)
		{
			// && binds tighter than ||, so an installed tool always has its collider off. A tool
			// in NormalAniState has it off only while IsDraging is set, and any other state
			// re-enables it every visible frame.
			if(IsDrag.IsDraging && _Tool.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.NormalAniState || _Tool.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.InstallState)
			{
				_Tool.transform.GetComponent<PolygonCollider2D>().enabled = false;
			}
			else
			{
				_Tool.transform.GetComponent<PolygonCollider2D>().enabled = true;
			}
		}

	}
}
