/*
 * Turns a rigidbody entering or leaving this trigger segment into a splash on the parent Water, at
 * this segment's local x in the water's frame.
 */
using UnityEngine;

public class WaterDetector : MonoBehaviour {

    Water _Water;
    Transform _Transform;

    void Start()
    {
        _Transform = transform;
        _Water = transform.parent.GetComponent<Water>();
    }

    void OnTriggerEnter2D(Collider2D Hit)
    {
        if (Hit.rigidbody2D != null)
        {
            // The impact is velocity × mass × 0.001, so mass 2 falling at speed 10 gives vy −0.02.
            _Water.Splash(_Transform.localPosition.x, Hit.rigidbody2D.velocity * Hit.rigidbody2D.mass * 0.001f);
        }
    }

    void OnTriggerExit2D(Collider2D Hit)
    {
        if (Hit.rigidbody2D != null)
        {
            _Water.Splash(_Transform.localPosition.x, Hit.rigidbody2D.velocity * Hit.rigidbody2D.mass * 0.001f);
        }
    }
}
