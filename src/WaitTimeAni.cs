/*
 * Runs the end of the build. When another script sets the static isStartCoroutine, Update starts
 * WaiterTime once and clears the flag. After 6 s it makes the parent body dynamic and locks both
 * wheels' rotation. It plays a sound at 6.3 s, and at 8 s saves both wheel sprite names and loads
 * SelectLevels.
 */
using UnityEngine;
using System.Collections;

public class WaitTimeAni : MonoBehaviour
{
    public static bool isStartCoroutine = false;
    public GameObject[] G_Wheels;

    void Update()
    {
        if (isStartCoroutine) {
			StartCoroutine(WaiterTime());
            isStartCoroutine = false;
        }
    }

    IEnumerator WaiterTime()
    {
        yield return new WaitForSeconds(6);
        transform.GetComponentInParent<Rigidbody2D>().isKinematic = false; //开启碰撞
        G_Wheels[0].GetComponent<Rigidbody2D>().fixedAngle = true; //锁死左轮
        G_Wheels[1].GetComponent<Rigidbody2D>().fixedAngle = true; //锁死右轮
		yield return new WaitForSeconds(0.3f);
		App.MgrAudio.Play("truck_down", false, 1f, 1f); //进入游戏-下

        yield return new WaitForSeconds(1.7f);
        SaveCarInformation();
        App.MgrLevel.Load("SelectLevels", 0, LoadType.LoadingCacheStreamFadeAsync); //切换场景
    }

	void SaveCarInformation() //保存组装完毕的铲车
	{
		// G_Wheels[0] is saved as the left wheel and G_Wheels[1] as the right, so the array order
		// set in the inspector matters.
		App.MgrData.C_SaveCarInfo.carLeftWheelName = G_Wheels[0].GetComponent<SpriteRenderer>().sprite.name;
        App.MgrData.C_SaveCarInfo.carRightWheelName = G_Wheels[1].GetComponent<SpriteRenderer>().sprite.name;
	}
}
