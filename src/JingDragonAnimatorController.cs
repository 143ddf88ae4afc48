/*
 * Walks G_Digger back and forth between two local target points while it is visible, and makes it
 * react when the car's leading wheel touches it. A wheel counts only if it is 轮_R while
 * DiggerMove.isRight, or 轮_L while DiggerMove.isLeft. A reaction pauses walking for 2.1 s through
 * isStop. It then plays either the open-mouth animation with a roar or the tail wag.
 */
using UnityEngine;
using System.Collections;

public class JingDragonAnimatorController : MonoBehaviour
{
	private Animator ani;
	private AnimatorStateInfo currentState;
    public float speed;
    public Transform target01;
    public Transform target02;
    public GameObject G_Digger;
    private DiggerMove Sc_DiggerMove;
    private bool isStop;
    private int n;
 
    void Start()
    {
		ani = G_Digger.transform.GetComponent<Animator>();
        ani.enabled = false;
        Sc_DiggerMove = GameObject.Find("Car").GetComponent<DiggerMove>();
        VisibleEvent.Get(G_Digger).Event_BecameInvisible += () => { ani.enabled = false; };
        VisibleEvent.Get(G_Digger).Event_BecameVisible += () => { ani.enabled = true; };
    }

    void Update()
    {
		if (G_Digger.renderer.isVisible && !isStop) {
            // Translate works in local space, so after the 180-degree turn below the same call
            // walks it the other way.
            G_Digger.transform.Translate(Vector3.right * speed * Time.deltaTime);
			if (G_Digger.transform.localPosition.x > target01.localPosition.x) {
				G_Digger.transform.localRotation = Quaternion.identity;
			}
			if (G_Digger.transform.localPosition.x < target02.localPosition.x) {				
				G_Digger.transform.localRotation = new Quaternion(0, 180, 0, 0);
			}
		}
    }
		
	void OnTriggerEnter2D(Collider2D other)
	{
		if ((other.transform.name == "轮_R" && Sc_DiggerMove.isRight) || (other.transform.name == "轮_L" && Sc_DiggerMove.isLeft)) {
			// Random.Range(1,3) on ints yields 1 or 2, one for each switch case.
			n = Random.Range(1,3);
			isStop = true;
			StartCoroutine(IE_StopTime());
			switch (n) {
                case 1:
				ani.Play("JingDragon_OpenMouth");
				App.MgrAudio.Play("tyrannosaurus_voice", false, 1f, 1f); //播放霸王龙音效
				break;
				case 2:
				ani.Play("JingDragon_WagTail");
				break;
			}
		}
	}
	
	IEnumerator IE_StopTime()
	{
		yield return new WaitForSeconds(2.1f);
		isStop = false;
	}
}
