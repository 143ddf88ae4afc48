/*
 * Walks a stegosaurus between two world-space points while it is visible, and makes it react when
 * either car wheel enters its trigger. While its current state is still one of the two reactions,
 * new touches are ignored. Otherwise walking stops for 1.9 s, and it plays at random either the
 * open-mouth animation with a sound or the tail wag.
 */
using UnityEngine;
using System.Collections;

public class SteposaurusEvent : MonoBehaviour
{
	public float F_Speed = 1;
    public Transform T_LeftPoint;
    public Transform T_RightPoint;
    public GameObject G_Steposaurus;
    private Animator ani;
    AnimatorStateInfo currentState;
    private bool isStop;

    void Start()
    {
        ani = G_Steposaurus.transform.GetComponent<Animator>();
        ani.enabled = false;
        VisibleEvent.Get(G_Steposaurus).Event_BecameVisible += () => { ani.enabled = true; };
        VisibleEvent.Get(G_Steposaurus).Event_BecameInvisible += () => { ani.enabled = false; };
    }

    void Update()
    {
        if (G_Steposaurus.renderer.isVisible && !isStop) {
            // Translate works in local space, so after the turn at the right point the same call
            // moves it left.
            G_Steposaurus.transform.Translate(Vector2.right * F_Speed * Time.deltaTime);
            // Compares world positions, so T_LeftPoint and T_RightPoint need not share
            // G_Steposaurus's parent.
            if (G_Steposaurus.transform.position.x < T_LeftPoint.position.x) {
                G_Steposaurus.transform.localRotation = Quaternion.identity;
            }
            if (G_Steposaurus.transform.position.x > T_RightPoint.position.x) {
                G_Steposaurus.transform.localRotation = new Quaternion(0, 180, 0, 0);
            }
        }
    }
	
	void OnTriggerEnter2D(Collider2D other)
	{		
		if (other.transform.name == "轮_R" || other.transform.name == "轮_L") {
			currentState = ani.GetCurrentAnimatorStateInfo(0);
			if (currentState.IsName("Green_StegosaurusOpenMouth") || currentState.IsName("Green_StegosaurusWagTail")) {
				return;
			}	
            // Random.Range(0, 2) on ints gives 0 or 1, matching the two cases.
            int n = Random.Range(0, 2);
            isStop = true;
            StartCoroutine(IE_StopTime());
            switch (n) {
                case 0:
                ani.Play("Green_StegosaurusOpenMouth");
                    App.MgrAudio.Play("rhamphorhynchus_voice", false, 1f, 1f); //播放翼手龙音效
                break;
                case 1:
                ani.Play("Green_StegosaurusWagTail");
                break;
            }
		}
	}
	
	IEnumerator IE_StopTime()
	{
		yield return new WaitForSeconds(1.9f);
		isStop = false;
	}
}
