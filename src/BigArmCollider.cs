/*
 * Acts as the big-arm socket. A matching part that enters its 2D trigger is recorded in statics,
 * and while the part overlaps, Update publishes its distance from the socket. Once _StartInstall
 * is raised, a coroutine waits, plays the weld effect and sound, and copies the part's sprite onto
 * this socket. It then saves the part name, hides the part, advances the hint step and moves the
 * tool menu to the small-arm step.
 */
using UnityEngine;
using System.Collections;

public class BigArmCollider : MonoBehaviour
{
    [HideInInspector]
    public GameObject bigArmOther;
    public static bool isInstall = false;
    public static bool _StartInstall;

    public GameObject G_PartEffect;



    /// <summary>
    /// These statics are read by other scripts. bigArmColliderDis is only updated while isInstall
    /// is true, so it keeps its last value after the part leaves.
    /// </summary>
    public static float bigArmColliderDis;
    public static Vector3 digger_bigArmPos;
    MenusChangeTools Sc_MenusChangeTools;
    void Start()
    {
        Sc_MenusChangeTools = GameObject.Find("Conveyor_Entirety").GetComponent<MenusChangeTools>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only the ten big-arm part names count, and only that part leaving clears isInstall.
        if (other.transform.name == "吊臂大1" || other.transform.name == "吊臂大2" || other.transform.name == "吊臂大3" || other.transform.name == "吊臂大4" || other.transform.name == "吊臂大5" || other.transform.name == "吊臂大6" || other.transform.name == "吊臂大7" || other.transform.name == "吊臂大8" || other.transform.name == "吊臂大9" || other.transform.name == "吊臂大10")
        {
            bigArmOther = other.transform.gameObject;
            isInstall = true;
            // The socket's own position is stored, not the part's, so the distance computed in
            // Update is part-to-socket.
            digger_bigArmPos = transform.position;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == bigArmOther) isInstall = false;
    }

    void Update()
    {
        //如果是吊臂放下
        if (isInstall)
        {
            bigArmColliderDis = Vector3.Distance(bigArmOther.transform.position, digger_bigArmPos);
        }
        // MenusBigArmDragEvent sets _StartInstall on a close drop; it is cleared inside the
        // coroutine before its first yield, so only one starts per request.
        if (_StartInstall)
        {
            StartCoroutine(ChangeBigArmSprite());
        }
    }
   //开始装配特效
    IEnumerator ChangeBigArmSprite()
    {
        isInstall = false;
        _StartInstall = false;
        yield return new WaitForSeconds(0.6f);
        InitPartEffect();
        App.MgrAudio.MultPlay("welding", 1, 1);
        // bigArmOther is read after the 0.6 s wait, so the coroutine uses whichever part entered
        // the trigger last.
        transform.GetComponent<SpriteRenderer>().sprite = bigArmOther.transform.GetComponent<SpriteRenderer>().sprite;
        App.MgrData.C_SaveCarInfo.carBigArmName = bigArmOther.name;
        bigArmOther.SetActive(false);

        // Advances the shared hint step by one, so CursorPosition highlights the next hint on its
        // next Update.
        CursorPosition.cursorCount = CursorPosition.cursorCount + 1;
        Sc_MenusChangeTools.tools = MenusChangeTools.Tool.SmallArm;
        Sc_MenusChangeTools.isMove = true;
    }
    private void InitPartEffect()
    {
        GameObject go = Instantiate(G_PartEffect, transform.position, Quaternion.identity) as GameObject;
        // The effect gets a fixed low sorting order and is destroyed 2 seconds after it spawns.
        go.GetComponent<SpriteRenderer>().sortingOrder = -25;
        go.SetActive(true);
        Destroy(go, 2f);
    }
}
