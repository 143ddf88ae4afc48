/*
 * Handles press and release on a draggable small-arm part and shares state through IsDrag and
 * SmallArmCollider. The part's state goes into MenusStateController on the same object. The first
 * press while nothing is dragged enlarges and raises the part. On release, the part either tweens
 * to the install target, if SmallArmCollider reports it close enough, or tweens back to its start
 * position and scale. Half a second after release the drag flag is reset.
 */
using UnityEngine;
using System.Collections;

public class MenusSmallDragEvent : MonoBehaviour {
	private Vector3 _StartPos;
	private Vector3 _StartScale;
	private DiggerDemoSelect Sc_DDS;
	private GameObject _SmallArm;

	/// <summary>
	/// Free installs on release; Pay installs only when CheckUnlockView allows it.
	/// </summary>
	public SmallArmPayState smallArmPayState;
	public enum SmallArmPayState
	{
		Free = 0,
		Pay = 1,
	}
	void Start () {
		_StartPos = transform.localPosition;
		_StartScale = transform.localScale;
		_SmallArm = transform.gameObject;
		Sc_DDS = GameObject.Find("Digger_Select").GetComponent<DiggerDemoSelect>();
	}

	private void OnPress(bool Down)
	{
		if (Down){
			// index counts presses since the last release, so only the first of several
			// overlapping presses can start a drag.
			IsDrag.index ++;
			App.MgrAudio.MultPlay("factory_press", 1, 1);
			if(IsDrag.IsDraging == false && IsDrag.index == 1)
			{
				IsDrag.IsDraging = true;
				// The flag is already set at this point, so pressing an installed part still
				// counts as a drag until the release coroutine runs.
				if(_SmallArm.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.InstallState)
				{
					return;
				}
				iTween.scaleTo(gameObject, 0.5f, 0, new Vector3(1.2f, 1.2f, 1.2f), iTween.EasingType.linear);
				_SmallArm.transform.GetComponent<SpriteRenderer>().sortingOrder = 80;
				_SmallArm.transform.GetComponent< MenusStateController>().toolState = MenusStateController.ToolStates.NormalAniState;
			}
		}
		else{ 
		if(SmallArmCollider.isInstall == true)
		{
			// Needs both a reported contact and a distance below 2: for example, 1.5 installs,
			// while 2 or more sends the part back.
			if(SmallArmCollider.smallColliderDis < 2)
			{

				if(smallArmPayState == SmallArmPayState.Free)
				{
					SmallArmCollider._StartInstall = true;
					_SmallArm.transform.GetComponent<PolygonCollider2D>().enabled = false;
					_SmallArm.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;

					TweenPosition.Begin(gameObject, 0.6f, Sc_DDS.T_SmallArm.position, true);
					iTween.scaleTo(gameObject, 0.6f, 0, new Vector3(1f, 1f, 1f), iTween.EasingType.linear);

					iTween.rotateTo(gameObject, 0.6f, 0, new Vector3(0, 0, -10f), iTween.EasingType.linear);
				}else if(smallArmPayState == SmallArmPayState.Pay)
				{
					// When the check returns true the part installs here; otherwise the outcome
					// rests on whether CheckUnlockView calls Binding or Backing.
					if((App.MgrScene as MS_Assembly).CheckUnlockView(Binding, Backing))
			 		{
						SmallArmCollider._StartInstall = true;
						_SmallArm.transform.GetComponent<PolygonCollider2D>().enabled = false;
						_SmallArm.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
						TweenPosition.Begin(gameObject, 0.6f, Sc_DDS.T_SmallArm.position, true);
						iTween.scaleTo(gameObject, 0.6f, 0, new Vector3(1f, 1f, 1f), iTween.EasingType.linear);

						iTween.rotateTo(gameObject, 0.6f, 0, new Vector3(0, 0, -10f), iTween.EasingType.linear);
			       	}
				}
			}else
			{
				SmallArmCollider._StartInstall = false;
				TweenPosition.Begin (gameObject, 0.5f, _StartPos);
				iTween.scaleTo(gameObject, 0.5f, 0,_StartScale, iTween.EasingType.linear);

				_SmallArm.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
			}
		}else
		{
			TweenPosition.Begin(gameObject, 0.5f, _StartPos);
			iTween.scaleTo(gameObject, 0.5f, 0,_StartScale, iTween.EasingType.linear);

			_SmallArm.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
		}
			// Runs on every release, whether or not this press started a drag.
			StartCoroutine(IE_OpenDragCollider());
			IsDrag.index = 0;

		}
	}

	IEnumerator IE_OpenDragCollider()
	{

		// Half a second matches the return tween, so the flag clears once the part is home; an
		// installed part keeps the flag true.
		yield return new WaitForSeconds(0.5f);
		if(_SmallArm.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.InstallState)
		{
			IsDrag.IsDraging = true;
		}else
		{
			IsDrag.IsDraging = false;
		}
	}


	private void Binding()
	{
	 	SmallArmCollider._StartInstall = true;
		_SmallArm.transform.GetComponent<PolygonCollider2D>().enabled = false;
		_SmallArm.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
		TweenPosition.Begin(gameObject, 0.6f, Sc_DDS.T_SmallArm.position, true);
		iTween.scaleTo(gameObject, 0.6f, 0, new Vector3(1f, 1f, 1f), iTween.EasingType.linear);

		iTween.rotateTo(gameObject, 0.6f, 0, new Vector3(0, 0, -10f), iTween.EasingType.linear);
	}

	private void Backing()
	{
		SmallArmCollider._StartInstall = false;
		TweenPosition.Begin (gameObject, 0.5f, _StartPos);
		iTween.scaleTo(gameObject, 0.5f, 0,_StartScale, iTween.EasingType.linear);

		_SmallArm.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
	}


	void Update () {
		if(renderer.isVisible)
		{
			// Because && binds tighter than ||, this reads as (dragging and NormalState) or
			// InstallState. An installed part never gets its collider back, and a resting part
			// loses its collider while any drag runs.
			if(IsDrag.IsDraging == true && _SmallArm.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.NormalState ||
				_SmallArm.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.InstallState)
			{
				_SmallArm.transform.GetComponent<PolygonCollider2D>().enabled = false;
			}else
			{
				_SmallArm.transform.GetComponent<PolygonCollider2D>().enabled = true;
			}
		}
	}
}
