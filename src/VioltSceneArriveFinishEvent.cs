/*
 * When the right wheel reaches the finish trigger, eight balloons are sent up to y = 20, a short
 * run of balloon sounds plays and the car is taken out of player control. The static IsMove flag
 * then makes FixedUpdate spin the car's wheels until VioltStopPosition clears it.
 */
using UnityEngine;
using System.Collections;

public class VioltSceneArriveFinishEvent : MonoBehaviour {
    public GameObject[] G_BalloonArray;
    private DiggerMove Sc_DiggerMove;

    /// <summary>
    /// Being static, the flag is shared by all instances and keeps its value across scene loads
    /// until it is set again.
    /// </summary>
    public static bool IsMove = false;

    void Start()
    {
        Sc_DiggerMove = GameObject.Find("Car").GetComponent<DiggerMove>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.transform.name == "轮_R")
        {
            // Each call keeps the balloon's x and z and targets y = 20 with the same first number
            // 2. The second number rises from 0 to 1 across the array, which must hold at least
            // eight balloons.
            iTween.moveTo(G_BalloonArray[0], 2, 0, new Vector3(G_BalloonArray[0].transform.localPosition.x, 20, G_BalloonArray[0].transform.localPosition.z));
            iTween.moveTo(G_BalloonArray[1], 2, 0, new Vector3(G_BalloonArray[1].transform.localPosition.x, 20, G_BalloonArray[1].transform.localPosition.z));
            iTween.moveTo(G_BalloonArray[2], 2, 0.2f, new Vector3(G_BalloonArray[2].transform.localPosition.x, 20, G_BalloonArray[2].transform.localPosition.z));
            iTween.moveTo(G_BalloonArray[3], 2, 0.4f, new Vector3(G_BalloonArray[3].transform.localPosition.x, 20, G_BalloonArray[3].transform.localPosition.z));
            iTween.moveTo(G_BalloonArray[4], 2, 0.6f, new Vector3(G_BalloonArray[4].transform.localPosition.x, 20, G_BalloonArray[4].transform.localPosition.z));
            iTween.moveTo(G_BalloonArray[5], 2, 0.8f, new Vector3(G_BalloonArray[5].transform.localPosition.x, 20, G_BalloonArray[5].transform.localPosition.z));
            iTween.moveTo(G_BalloonArray[6], 2, 0.8f, new Vector3(G_BalloonArray[6].transform.localPosition.x, 20, G_BalloonArray[6].transform.localPosition.z));
            iTween.moveTo(G_BalloonArray[7], 2, 1f, new Vector3(G_BalloonArray[7].transform.localPosition.x, 20, G_BalloonArray[7].transform.localPosition.z));

            IsMove = true;
            Sc_DiggerMove._ControllerState = DiggerMove.ControllerStates.AnimatorController;
            Sc_DiggerMove.dircation = 0;

            StartCoroutine(IE_BalloonAudio());
        }
    }

    void FixedUpdate()
    {
        if (IsMove)
            if (Sc_DiggerMove.angularVelocity > -350 && Sc_DiggerMove.angularVelocity < 350)
            {
                for (int i = 0; i < Sc_DiggerMove.wheels.Length; i++)
                {
                    Sc_DiggerMove.wheels[i].rigidbody2D.AddTorque(-2f * (10 / Sc_DiggerMove.wheelsRadius[i]) * 10);
                }
            }
    }

    IEnumerator IE_BalloonAudio()
    {
        // Six plays 0.3 seconds apart span 1.5 seconds.
        App.MgrAudio.MultPlay("balloon_fly", 1, 1);
        yield return new WaitForSeconds(0.3f);
        App.MgrAudio.MultPlay("balloon_fly", 1, 1);
        yield return new WaitForSeconds(0.3f);
        App.MgrAudio.MultPlay("balloon_fly", 1, 1);
        yield return new WaitForSeconds(0.3f);
        App.MgrAudio.MultPlay("balloon_fly", 1, 1);
        yield return new WaitForSeconds(0.3f);
        App.MgrAudio.MultPlay("balloon_fly", 1, 1);
        yield return new WaitForSeconds(0.3f);
        App.MgrAudio.MultPlay("balloon_fly", 1, 1);
    }
}
