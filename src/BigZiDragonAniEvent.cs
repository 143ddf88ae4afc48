using UnityEngine;

/// <summary>
/// Big dinosaur whose stand animation plays on a tap.
/// </summary>
public class BigZiDragonAniEvent : MonoBehaviour
{
    private Animator ani;
	
	void Start()
	{
        ani = GetComponent<Animator>();
        ani.enabled = false;
        VisibleEvent.Get(gameObject).Event_BecameInvisible += () => { ani.enabled = false; };
        VisibleEvent.Get(gameObject).Event_BecameVisible += () => { ani.enabled = true; };

        UIEventListener.Get(gameObject).onClick += delegate (GameObject go) {
            ani.Play("Green_BigDragonStand");
        };
	}

	/// <summary>
	/// An animation event calls this by name to play the dinosaur's sound.
	/// </summary>
	public void OnDiggerCall()
	{
        App.MgrAudio.Play("archaeoceratops", false, 1f, 1f); //世界名恐龙
    }
}
