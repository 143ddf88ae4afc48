/*
 * Launches the stored gems one at a time toward the truck. The start is driven by two static
 * fields shared by all instances. Once isStartGemAni is true, FixedUpdate pops a gem each time the
 * timer reaches `time` and decrements gemCount. When the count reaches zero, it hides the two
 * marker sprites and clears the flag. Children 0 and 1 are the Up and Down markers, and the gems
 * start at child 2.
 */
using UnityEngine;
public class GemsAnimation : MonoBehaviour {
    public float speed;
    public int minRandomSpeed;
    public int maxRandomSpeed;
    public GameObject gem;
    public float time = 0.2f;
    public static int gemCount;
    public static bool isStartGemAni = false;
    float temptime;
    int randomSpeed;
    Transform _transform;
    SpriteRenderer _Sprite;
    Transform _Up, _Down;
    Transform _truckTransform;
    SpriteRenderer _UpSprite, _DownSprite;
    void Start()
    {
        _transform = this.transform;
        _Up = this.transform.GetChild(0).transform;
        _UpSprite = _Up.GetComponent<SpriteRenderer>();
        _Down = this.transform.GetChild(1).transform;
        _DownSprite = _Down.GetComponent<SpriteRenderer>();
        _truckTransform = GameObject.Find("truck_body").transform;

    }

    void FixedUpdate()
    {
        // Nothing happens until isStartGemAni is true and gemCount is positive. Because both
        // fields are static, every instance consumes the same count.
        if (isStartGemAni)
        {
            if (gemCount > 0)
            {
                // The timer is reset after each launch. With time 0.2, gems leave roughly 0.2 s
                // apart.
                if (temptime >= time)
                {
                    StartGemAni();
                    gemCount--;
                    temptime = 0;

                }
                else
                    temptime += Time.deltaTime;
            }
            else
            {
                _UpSprite.enabled = false;
                _DownSprite.enabled = false;
                isStartGemAni = false;
            }
        }
    }

    void StartGemAni()
    {
            
        randomSpeed = UnityEngine.Random.Range(minRandomSpeed, maxRandomSpeed);
            // The gem index is gemCount + 1, read before the decrement. For gemCount 3 the
            // launches use children 4, 3, then 2, which skips the markers at children 0 and 1.
            GameObject newGem = _transform.GetChild(gemCount + 1).gameObject;
            _Sprite = newGem.GetComponent<SpriteRenderer>();
            _Sprite.enabled = true;
            _Sprite.sortingOrder = -1;
            // The gem starts at whichever marker is lower in local y.
            if (_Up.localPosition.y > _Down.localPosition.y)
            {
                newGem.transform.position = _Down.position;
            }
            else
            {
                newGem.transform.position = _Up.position;
            }

            newGem.transform.localRotation = Quaternion.Euler(0, 0, -15);

            newGem.GetComponent<Collider2D>().enabled = true;
            newGem.rigidbody2D.gravityScale = 0.5f;
            newGem.rigidbody2D.isKinematic = false;

            _UpSprite.sprite = null;
            _DownSprite.sprite = null;

            // These components are removed, so a launched gem no longer reacts to clicks and is no
            // longer scaled.
            Destroy(newGem.GetComponent<OnClickGemsEvent>());
            Destroy(newGem.GetComponent<TweenScale>());
            
            App.MgrAudio.MultPlay("gem_collect",1,1);
            newGem.transform.rigidbody2D.AddForce(Vector2.up * Time.deltaTime * speed * 2);
            // Random.Range with ints excludes the maximum, so the sideways force uses a speed from
            // minRandomSpeed to maxRandomSpeed − 1.
            newGem.transform.rigidbody2D.AddForce(Vector2.right * Time.deltaTime * randomSpeed);

            newGem.transform.parent = _truckTransform;
    }
}
