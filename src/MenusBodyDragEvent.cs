/*
 * Handles dragging of the body part from the menu with the same flow as the big arm, but reads
 * DiggerDemoSelect statics. A release installs the body at digger_bodyPos when otherGameObject is
 * set, isOpen is true and the distance is under 2 units; otherwise the body tweens back. Pay
 * bodies go through CheckUnlockView, with Binding or Backing as the later outcome. The shared
 * IsDrag statics allow one drag at a time.
 */
using UnityEngine;
using System.Collections;

public class MenusBodyDragEvent : MonoBehaviour {

	public enum BodyPayState {
		Free,
		Pay,
	};

	Vector3 _StartPos;
	Vector3 _StartScale;
	GameObject G_Body;

	public BodyPayState bodyPayState = BodyPayState.Free;

	void Start () {
		_StartScale = transform.localScale;
		_StartPos = transform.localPosition;
		G_Body = this.gameObject;
	}

	void OnPress (bool Down) {
		if (Down) {
			IsDrag.index ++;
			App.MgrAudio.MultPlay("factory_press" , 1f , 1f);
			// Only the first press with no drag active proceeds. An installed body returns before
			// IsDraging is set, so pressing it starts no drag.
			if (!IsDrag.IsDraging && IsDrag.index == 1){
				if(G_Body.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.InstallState){ return; }
				IsDrag.IsDraging = true;
				iTween.scaleTo(gameObject, 0.5f, 0.0f, new Vector3(1.2f, 1.2f, 1.2f), iTween.EasingType.linear);
				G_Body.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.NormalAniState;
			}
		}else{
			// Requires DiggerDemoSelect.otherGameObject to be set and isOpen to be true; otherwise
			// the body goes home.
			if(DiggerDemoSelect.otherGameObject != null && DiggerDemoSelect.isOpen){
				// A distance under 2 units installs, for example 1.2; a distance of 3.0 resets
				// startInstall and returns the body.
				if(DiggerDemoSelect.colliderDistance < 2){
					if(bodyPayState == BodyPayState.Free){
						DiggerDemoSelect.startInstall = true;
						G_Body.transform.GetComponent<PolygonCollider2D>().enabled = false;
						G_Body.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
						// Unlike the arm, the body is only moved and scaled, not rotated.
						TweenPosition.Begin(gameObject, 0.6f, DiggerDemoSelect.digger_bodyPos, true);
						iTween.scaleTo(gameObject, 0.6f, 0.0f, new Vector3(1f, 1f, 1f), iTween.EasingType.linear);
					}else if(bodyPayState == BodyPayState.Pay){
						// If the unlock view opens, nothing moves until Binding or Backing is
						// called.
						if((App.MgrScene as MS_Assembly).CheckUnlockView(new System.Action(Binding) , new System.Action(Backing))){
							DiggerDemoSelect.startInstall = true;
							G_Body.transform.GetComponent<PolygonCollider2D>().enabled = false;
							G_Body.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
							TweenPosition.Begin(gameObject, 0.6f, DiggerDemoSelect.digger_bodyPos, true);
							iTween.scaleTo(gameObject, 0.6f, 0.0f, new Vector3(1f, 1f, 1f), iTween.EasingType.linear);
						}
					}
				}else{ 
					DiggerDemoSelect.startInstall = false; 
					TweenPosition.Begin(gameObject, 0.5f, _StartPos);
					iTween.scaleTo(gameObject, 0.5f, 0.0f, _StartScale, iTween.EasingType.linear);
					G_Body.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
				}
			}else{
				TweenPosition.Begin(gameObject, 0.5f, _StartPos);
				iTween.scaleTo(gameObject, 0.5f, 0.0f, _StartScale, iTween.EasingType.linear);
				G_Body.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
			}
			StartCoroutine(IE_OpenDragCollider());
			// Reset on every release so the next press counts as the first.
			IsDrag.index = 0;
		}
	}
		
	/// <summary>
	/// Waits out the 0.5 s return tween; an installed body keeps IsDraging true so other parts
	/// cannot start a drag.
	/// </summary>
	IEnumerator IE_OpenDragCollider () {
		yield return new WaitForSeconds (0.5f);
		if(G_Body.transform.GetComponent<MenusStateController> ().toolState == MenusStateController.ToolStates.InstallState) {
			IsDrag.IsDraging = true;
		} else {
			IsDrag.IsDraging = false;
		}
	}

	/// <summary>
	/// Unlock callback that repeats the free install.
	/// </summary>
	void Binding () {
		DiggerDemoSelect.startInstall = true;
		G_Body.transform.GetComponent<PolygonCollider2D>().enabled = false;
		G_Body.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.InstallState;
		TweenPosition.Begin(gameObject, 0.6f, DiggerDemoSelect.digger_bodyPos, true);
		iTween.scaleTo(gameObject, 0.6f, 0.0f, new Vector3(1f, 1f, 1f), iTween.EasingType.linear);
	}

	/// <summary>
	/// Cancel callback that returns the body to its start pose.
	/// </summary>
	void Backing () {
		DiggerDemoSelect.startInstall = false;
		TweenPosition.Begin(gameObject, 0.5f, _StartPos);
		iTween.scaleTo(gameObject, 0.5f, 0.0f, _StartScale, iTween.EasingType.linear);
		G_Body.transform.GetComponent<MenusStateController>().toolState = MenusStateController.ToolStates.DragEndState;
	}

	void Update () {
		// While the sprite is visible, the collider is disabled during this body's drag and after
		// install, and enabled otherwise.
		if(renderer.isVisible){
			if(IsDrag.IsDraging && G_Body.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.NormalAniState 
				|| G_Body.transform.GetComponent<MenusStateController>().toolState == MenusStateController.ToolStates.InstallState){
				G_Body.transform.GetComponent<PolygonCollider2D>().enabled = false;
			}else{
				G_Body.transform.GetComponent<PolygonCollider2D>().enabled = true;
			}
		}
	}
}
