/*
 * Drives dragging of the big arm part from the menu: a press enlarges it and marks a drag, and a
 * release either installs it at the digger's arm mount or tweens it home. Installing needs
 * BigArmCollider to report an overlap within 2 units. Pay parts must also pass CheckUnlockView,
 * whose Binding and Backing callbacks finish or cancel the install later. The shared IsDrag
 * statics keep only one part dragging at a time, and Update switches the collider on or off from
 * the MenusStateController state.
 */
using UnityEngine;
using System.Collections;

public class MenusBigArmDragEvent : MonoBehaviour {

	/// <summary>
	/// Free parts install on drop; Pay parts go through CheckUnlockView first.
	/// </summary>
	public enum BigArmPayState {
		Free,
		Pay,
	};

	/// <summary>
	/// Local pose saved in Start and restored whenever a drop does not install.
	/// </summary>
	Vector3 _StartPos;
	Vector3 _StartScale;
	DiggerDemoSelect Sc_DDS;
	GameObject _BigArm;

	public BigArmPayState bigArmPayState = BigArmPayState.Free;

	void Start () {
		_StartPos = transform.localPosition;
		_StartScale = transform.localScale;
		_BigArm = this.gameObject;
		Sc_DDS = GameObject.Find("Digger_Select").GetComponent<DiggerDemoSelect>();
	}

	void OnPress (bool Down) {
		if (Down) {
			// Counts presses since the last release. With two fingers down, the second press sees
			// index 2 and starts no drag.
			IsDrag.index ++;
			App.MgrAudio.MultPlay("factory_press" , 1f , 1f);
			if (!IsDrag.IsDraging && IsDrag.index == 1){	
				IsDrag.IsDraging = true;
				if (_BigArm.transform.GetComponent<MenusStateController> ().toolState == MenusStateController.ToolStates.InstallState){ return; }
				iTween.scaleTo(gameObject, 0.5f, 0.0f, new Vector3(1.2f, 1.2f, 1.2f), iTween.EasingType.linear);
				_BigArm.transform.GetComponent<SpriteRenderer>().sortingOrder = 80;
				_BigArm.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.NormalAniState;
			}
		}else{

			if (BigArmCollider.isInstall) {
				// Installs only within 2 units. For example, a drop 1.5 units from the mount
				// installs, and a drop 2.5 units away sends the arm home.
				if(BigArmCollider.bigArmColliderDis < 2){
					if(bigArmPayState == BigArmPayState.Free){
						BigArmCollider._StartInstall = true;
						_BigArm.transform.GetComponent<PolygonCollider2D>().enabled = false;
						_BigArm.transform.GetComponent<MenusStateController> ().toolState = MenusStateController.ToolStates.InstallState;
						TweenPosition.Begin (gameObject, 0.6f,  Sc_DDS.T_BigArm.position, true);
						iTween.scaleTo(gameObject, 0.6f, 0.0f, new Vector3(1f, 1f, 1f), iTween.EasingType.linear);
						iTween.rotateTo(gameObject, 0.6f, 0.0f, new Vector3(0f, 0f, -2.607388f), iTween.EasingType.linear);
					}else if(bigArmPayState == BigArmPayState.Pay){
						// If the unlock view opens instead, the arm stays where it was dropped, in
						// NormalAniState, until Binding or Backing runs.
						if((App.MgrScene as MS_Assembly).CheckUnlockView(new System.Action(Binding) , new System.Action(Backing))){
							BigArmCollider._StartInstall = true;
							_BigArm.transform.GetComponent<PolygonCollider2D>().enabled = false;
							_BigArm.transform.GetComponent<MenusStateController> ().toolState = MenusStateController.ToolStates.InstallState;
							TweenPosition.Begin (gameObject, 0.6f,  Sc_DDS.T_BigArm.position, true);
							iTween.scaleTo(gameObject, 0.6f, 0.0f, new Vector3(1f, 1f, 1f), iTween.EasingType.linear);
							iTween.rotateTo(gameObject, 0.6f, 0.0f, new Vector3(0f, 0f, -2.607388f), iTween.EasingType.linear);
						}
					}
				} else {
					BigArmCollider._StartInstall = false;
					TweenPosition.Begin (gameObject, 0.5f, _StartPos);
					iTween.scaleTo(gameObject, 0.5f, 0.0f, _StartScale, iTween.EasingType.linear);
					_BigArm.transform.GetComponent<MenusStateController> ().toolState = MenusStateController.ToolStates.DragEndState;
				}
			}else{
				TweenPosition.Begin (gameObject, 0.5f, _StartPos);
				iTween.scaleTo(gameObject, 0.5f, 0.0f, _StartScale, iTween.EasingType.linear);
				_BigArm.transform.GetComponent<MenusStateController> ().toolState = MenusStateController.ToolStates.DragEndState;
			}
			// After the 0.5 s return tween, an installed arm keeps IsDraging true so no other part
			// can start a drag; otherwise dragging is freed.
			StartCoroutine (IE_OpenDragCollider ());
			IsDrag.index = 0;
		}
	}

	/// <summary>
	/// Unlock callback that repeats the install steps of the free branch.
	/// </summary>
	void Binding () {
		BigArmCollider._StartInstall = true;
		_BigArm.transform.GetComponent<PolygonCollider2D>().enabled = false;
		_BigArm.transform.GetComponent<MenusStateController> ().toolState = MenusStateController.ToolStates.InstallState;
		TweenPosition.Begin (gameObject, 0.6f,  Sc_DDS.T_BigArm.position, true);
		iTween.scaleTo(gameObject, 0.6f, 0.0f, new Vector3(1f, 1f, 1f), iTween.EasingType.linear);
		iTween.rotateTo(gameObject, 0.6f, 0.0f, new Vector3(0f, 0f, -2.607388f), iTween.EasingType.linear);
	}

	/// <summary>
	/// Cancel callback from the unlock view that sends the arm home.
	/// </summary>
	void Backing () {
		BigArmCollider._StartInstall = false;
		TweenPosition.Begin (gameObject, 0.5f, _StartPos);
		iTween.scaleTo(gameObject, 0.5f, 0.0f, _StartScale, iTween.EasingType.linear);
		_BigArm.transform.GetComponent<MenusStateController> ().toolState = MenusStateController.ToolStates.DragEndState;
	}

	IEnumerator IE_OpenDragCollider () {
		yield return new WaitForSeconds (0.5f);
		if (_BigArm.transform.GetComponent<MenusStateController> ().toolState == MenusStateController.ToolStates.InstallState) {
			IsDrag.IsDraging = true;
		} else {
			IsDrag.IsDraging = false;
		}
	}

	void Update () {
		// Checked only while the sprite is visible. The collider is off while this arm is dragged
		// in NormalAniState and always once it is installed; otherwise it is re-enabled so the arm
		// can be pressed.
		if (renderer.isVisible) {
			if (IsDrag.IsDraging && _BigArm.transform.GetComponent<MenusStateController> ().toolState == MenusStateController.ToolStates.NormalAniState || _BigArm.transform.GetComponent<MenusStateController> ().toolState == MenusStateController.ToolStates.InstallState) {
				_BigArm.transform.GetComponent<PolygonCollider2D> ().enabled = false;
			} else {
				_BigArm.transform.GetComponent<PolygonCollider2D> ().enabled = true;
			}
		}
	}
}
