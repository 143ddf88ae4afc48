/*
 * Walks a triceratops between two local x targets while it is visible. When either wheel enters,
 * it plays the open-mouth animation and, 0.2 s later, the bite sound. isStop both pauses walking
 * and blocks new reactions until IE_TriceratopsOpenMouthAudio clears it, 2.1 s after the touch.
 */
using UnityEngine;
using System.Collections;

public class TriceratopsEvent : MonoBehaviour
{
    public float F_Speed;
    public Transform T_Target01; //移动到达目标点1
    public Transform T_Target02; //移动到达目标点2
    public GameObject G_Digger;
    private Animator ani;
    private bool isStop;

    void Start()
    {
        ani = G_Digger.transform.GetComponent<Animator>();
        ani.enabled = false;
        VisibleEvent.Get(G_Digger).Event_BecameInvisible += () => { ani.enabled = false; };
        VisibleEvent.Get(G_Digger).Event_BecameVisible += () => { ani.enabled = true; };
    }

    void Update()
    {
        if (G_Digger.renderer.isVisible && !isStop) {
			G_Digger.transform.Translate(Vector3.right * F_Speed * Time.deltaTime);
            // Below target 1 it faces right and beyond target 2 it turns around; because Translate
            // is local, the turn reverses the walk.
            if (G_Digger.transform.localPosition.x < T_Target01.localPosition.x) {
                G_Digger.transform.localRotation = Quaternion.identity;
            }
            if (G_Digger.transform.localPosition.x > T_Target02.localPosition.x) {
                G_Digger.transform.localRotation = new Quaternion(0, 180, 0, 0);
            }
        }	
    }
	
	void OnTriggerEnter2D(Collider2D other)
	{		
		if (other.transform.name == "轮_R" || other.transform.name == "轮_L") {
			if (!isStop) {
				ani.Play("Blue_TriceratopsOpenMouth"); //播放恐龙张开嘴巴动画			
				StartCoroutine(IE_TriceratopsOpenMouthAudio());
				isStop = true;
			}
		}
	}
	
	IEnumerator IE_TriceratopsOpenMouthAudio()
	{
		yield return new WaitForSeconds(0.2f);
		App.MgrAudio.Play("therizinosaurus_voice", false, 1f, 1f); //播放恐龙咬合音效
		yield return new WaitForSeconds(1.9f);
		isStop = false;
	}
}
