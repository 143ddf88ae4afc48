using UnityEngine;

public class WheelsCollder2DEvent : MonoBehaviour {
    [HideInInspector]
    public bool isOpen;

    void OnCollisionEnter2D(Collision2D collision)
    {
        // The armed landing sound plays on the first contact after arming, whatever is hit.
        if (isOpen)
        {
            App.MgrAudio.Play("truck_down", false, 1, 1);
            isOpen = false;
        }

        if (collision.gameObject.name == "浮桥浮桥")
        {
            if (collision.relativeVelocity.magnitude > 3)
            {
                App.MgrAudio.MultPlay("digger_hit", 1, 1);
            }
        }

        // Off the pontoon, relative speed from 6 up to just under 10 plays the hit sound; 10 and
        // above plays the heavy landing sound instead.
        else if(collision.relativeVelocity.magnitude >= 6)
        {
            if (collision.relativeVelocity.magnitude < 10)
            {
                App.MgrAudio.MultPlay("digger_hit", 1, 1);
            }
        }

        if (collision.relativeVelocity.magnitude >= 10)
        {
            App.MgrAudio.Play("truck_down", false, 1, 1);
        }
        
    }
}
