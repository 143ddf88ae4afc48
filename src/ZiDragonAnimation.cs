/*
 * A small creature walks back and forth between target01 and target02 while visible, and its
 * animator runs only on screen. Clicking it during the walk state plays a reaction clip and sound
 * and halts walking for 2.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class ZiDragonAnimation : MonoBehaviour {
	private Animator ziDragonAni;
	private AnimatorStateInfo currentState;

	public float speed = 3.0f;
    private bool isStop;

	public GameObject target01;
	public GameObject target02;

	void Start () {
		ziDragonAni = transform.GetComponent<Animator>();
		ziDragonAni.enabled = false;

        VisibleEvent.Get(gameObject).Event_BecameInvisible += () =>
        {
            ziDragonAni.enabled = false;
        };
        VisibleEvent.Get(gameObject).Event_BecameVisible += () =>
        {
            ziDragonAni.enabled = true; 
        };

		UIEventListener.Get(this.gameObject).onClick += (GameObject go) => {
			currentState = ziDragonAni.GetCurrentAnimatorStateInfo(0);
			// Clicks outside the walk state are ignored.
			if(currentState.IsName("ZiDragon_Walk")){
				ziDragonAni.Play ("ZiDragon_HCB");

                App.MgrAudio.MultPlay("touch_littledino", 1, 1);

                isStop = true;
                StartCoroutine(IE_StopTime());
			}
		};
	}

	void Update () {
        if (renderer.isVisible && !isStop)
        {
            // Translate moves along local right, so after the half turn the same call walks left.
            // A speed of 3 covers 3 units per second.
            transform.Translate(Vector3.right * speed * Time.deltaTime);

            // The walker turns at target01 and target02. The (0, 180, 0, 0) quaternion is not
            // normalised; as a rotation it is a half turn about y.
            if (transform.position.x < target01.transform.position.x)
            {
                transform.localRotation = Quaternion.identity;
            }

            if (transform.position.x > target02.transform.position.x)
            {
                transform.localRotation = new Quaternion(0, 180, 0, 0);
            }

        }
	}

    IEnumerator IE_StopTime()
    {
        yield return new WaitForSeconds(2.2f);
        isStop = false;
    }
}
