/*
 * Ends the level when the right wheel reaches the stop trigger. The car is frozen and handed to
 * the animator. A coroutine then runs a timed finale: gem animation, a camera pan, truck sounds
 * and departure, and a cheer effect, before LevelName loads.
 */
using UnityEngine;
using System.Collections;

public class VioltStopPosition : MonoBehaviour {
    private DiggerMove Sc_DiggerMove;
    public float CameraMoveTargetPosX;

    public Transform T_PlayerCheerAniPos;
    public TweenAlpha T_TweenAlpha;
    public TweenScale T_TweenScale;

    public string LevelName;

    private Camera mainCamera;
    private TruckEvent Sc_TruckEvent;

	void Start () {
        mainCamera = Camera.main;
        Sc_DiggerMove = GameObject.Find("Car").GetComponent<DiggerMove>();
        Sc_TruckEvent = GameObject.Find("truck_body").GetComponent<TruckEvent>();
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.transform.name == "轮_R")
        {
            for (int i = 0; i < 2; i++)
            {
                // Only the first two wheels are locked, so DiggerMove.wheels must hold at least
                // two.
                Sc_DiggerMove.wheels[i].GetComponent<Rigidbody2D>().fixedAngle = true;
            }
            Sc_DiggerMove._ControllerState = DiggerMove.ControllerStates.AnimatorController;
            Sc_DiggerMove.G_CarBody.GetComponent<Rigidbody2D>().isKinematic = true;
            Sc_DiggerMove.CarDrivingAudioChange(3);
            // Clearing IsMove stops the wheel torque that VioltSceneArriveFinishEvent applies.
            VioltSceneArriveFinishEvent.IsMove = false;

            StartCoroutine(StartAni());
        }
    }

    IEnumerator StartAni()
    {
        // The total wait is 13 seconds, or 18 when gems remain: 2, an optional 5, 2.5, 2, 0.5, 1
        // and a final 5 before the load.
        yield return new WaitForSeconds(2);
        //开启Gems动画
        if (GemsAnimation.gemCount > 0)
        {
            GemsAnimation.isStartGemAni = true;
            yield return new WaitForSeconds(5);
        }

        // The follow script must be turned off first, or its LateUpdate would overwrite the
        // tweened camera position every frame.
        mainCamera.GetComponent<SmothFllowCar>().isOpenControllerCamera = false;
        iTween.moveTo(mainCamera.gameObject, 2, 0, new Vector3(CameraMoveTargetPosX, mainCamera.transform.position.y, mainCamera.transform.position.z));

        yield return new WaitForSeconds(2.5f);

        
        Sc_TruckEvent.isPlayAnimation = true;

        App.MgrAudio.Play("laugh_end", false, 1, 1);

        yield return new WaitForSeconds(2);

        App.MgrAudio.Play("truck_engine_start", false, 1, 1);

        yield return new WaitForSeconds(0.5f);

        App.MgrAudio.Play("engine_loop_high", false, 1, 1);

        yield return new WaitForSeconds(1);

        App.MgrAudio.Stop("bg_loop");

        App.MgrAudio.Play("end_cheers", false, 1, 1);
        Sc_TruckEvent.isStartMove = true;

        //播放动画
        T_PlayerCheerAniPos.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y, T_PlayerCheerAniPos.position.z);
        // The cheer effect was just moved to the panned camera's x and y, keeping its own z.
        T_PlayerCheerAniPos.gameObject.SetActive(true);

        T_TweenAlpha.enabled = true;
        T_TweenScale.enabled = true;

        yield return new WaitForSeconds(5);

        App.MgrLevel.Load(LevelName, 0f, LoadType.LoadingCacheStreamFadeAsync);
    }

}
