/*
 * Raises the mouse when a wheel enters from the side the car is heading, and lowers it when a
 * wheel leaves or the mouse is clicked. The right wheel only counts while the car's isRight is
 * set, and the left wheel only while isLeft is set. The mouse's rotation is set to match the
 * entering side.
 */
using UnityEngine;

public class EnterMouseArea : MonoBehaviour {
    DiggerMove Sc_DiggerMove;
    public GameObject G_mouse;
    Animator mouseAni;
    void Start() {
        // Looks up the car by the object name Car, so exactly that name must exist when Start
        // runs.
        Sc_DiggerMove = GameObject.Find("Car").GetComponent<DiggerMove>();
        mouseAni = G_mouse.transform.GetComponent<Animator>();
        UIEventListener.Get(G_mouse).onClick += (go) => {
            mouseAni.Play("MouseAni_Down");
        };
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.transform.name == "轮_R" && Sc_DiggerMove.isRight) {
            mouseAni.Play("MouseAni_Up");
            App.MgrAudio.MultPlay("mouse_up",1,1);
            G_mouse.transform.localRotation = Quaternion.identity;
        }
        if (other.transform.name == "轮_L" && Sc_DiggerMove.isLeft) {
            mouseAni.Play("MouseAni_Up");
            App.MgrAudio.MultPlay("mouse_up",1,1);
            G_mouse.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.transform.name == "轮_R" || other.transform.name == "轮_L") {
            mouseAni.Play("MouseAni_Down");
        }
    }
}
