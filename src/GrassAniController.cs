/*
 * Closes a flower when it is clicked in its idle state, and reopens it after a random delay once
 * RandomPlayOpenTime is called. isOpen records that a close happened. RandomPlayOpenTime does
 * nothing until then, and IE_RandomTime clears it after playing the open animation.
 */
using UnityEngine;
using System.Collections;

public class GrassAniController : MonoBehaviour
{
	private Animator ani;
	private float F_RandomTime;
	AnimatorStateInfo currentState;
	private bool isOpen;
	
	void Start()
	{
		ani = GetComponent<Animator>();
        ani.enabled = false;
        VisibleEvent.Get(gameObject).Event_BecameInvisible += () => { ani.enabled = false; };
        VisibleEvent.Get(gameObject).Event_BecameVisible += () => { ani.enabled = true; };
		
		UIEventListener.Get(gameObject).onClick += delegate (GameObject go) {
			currentState = ani.GetCurrentAnimatorStateInfo(0);
			if (currentState.IsName("idle")) {
				ani.Play("Grass_Close");				
				App.MgrAudio.MultPlay("flower_close", 1f, 1f); //鲜花关闭音效
				isOpen = true;
			}
		};
	}
	
	public void RandomPlayOpenTime()
	{
		if (isOpen) {
			// The integer overload of Random.Range gives a whole 2 to 7 seconds.
			F_RandomTime = Random.Range(2,8);
			StartCoroutine(IE_RandomTime());
		}		
	}	
	
	IEnumerator IE_RandomTime()
	{
		yield return new WaitForSeconds(F_RandomTime);
		App.MgrAudio.MultPlay("flower_open", 1f, 1f); //鲜花打开音效
		ani.Play("Grass_Open");
		isOpen = false;
	}
}
