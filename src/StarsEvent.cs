/*
 * A collectible star whose animator runs only while it is on screen. The first touch by the car
 * body or a wheel hides its first child, plays the rise animation and coin sound, and destroys the
 * parent one second later.
 */
using UnityEngine;

public class StarsEvent : MonoBehaviour {
    private Animator _animator;
    private CircleCollider2D _collider;

	void Start () {
        _animator = transform.GetComponent<Animator>();
        //默认不播放动画
        _animator.enabled = false;
        _collider = transform.GetComponent<CircleCollider2D>();

        VisibleEvent.Get(gameObject).Event_BecameInvisible += () =>
        {
            _animator.enabled = false;
        };

        VisibleEvent.Get(gameObject).Event_BecameVisible += () =>
        {
            _animator.enabled = true;
        };
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "bodyCollider" || other.name == "轮_R" || other.name == "轮_L")
        {
            transform.GetChild(0).gameObject.SetActive(false);
            _animator.Play("Stars_Up");
            App.MgrAudio.MultPlay("coin_magic", 1f, 1f);
            // Disabling the collider makes the pickup count only once during that second.
            _collider.enabled = false;
            Destroy(transform.parent.gameObject, 1f);
        }
    }
}
