/*
 * Acts as the body socket. When a body part named in the trigger checks enters, its object and
 * matching prefab index are stored and isOpen is set. While the socket is open, Update publishes
 * the part-to-socket distance and, once startInstall is raised, runs LoadingDiggerDemo. That
 * coroutine spawns diggerDemos[index] as a child, saves the body name, hides the dragged part and
 * the background cursor, and switches the menu to the wheels step. The spawned prefab's
 * CursorPosition supplies the wheel, arm and tool transforms, and its centre of mass is applied on
 * a later frame through isChangeCenterOfMass.
 */
using UnityEngine;
using System.Collections;

public class DiggerDemoSelect : MonoBehaviour
{

    /// <summary>
    /// The array order must match the trigger names: index 0 for the first name through index 8 for
    /// the ninth, so nine prefabs are needed.
    /// </summary>
    public GameObject[] diggerDemos;
    public GameObject bgCursor;
    /// <summary>
    /// Shared statics, so only one socket should be active; the body leaving clears isOpen.
    /// </summary>
    public static bool isOpen;
    public static bool isChangeCenterOfMass = false;
    public static bool startInstall;
    [HideInInspector]
    public Transform T_LeftWheel;
    [HideInInspector]
    public Transform T_RightWheel;
    [HideInInspector]
    public Transform T_BigArm;
    [HideInInspector]
    public Transform T_SmallArm;
    [HideInInspector]
    public Transform T_Tool;

    public static Vector3 digger_bodyPos;
    public static GameObject otherGameObject;
    public static float colliderDistance;
    private Transform centerofmass;
    private GameObject body;
    private int index;
    MenusChangeTools Sc_MenusChangeTools;
    void Start()
    {
        // Recorded once in Start; if the socket moves later, this value does not follow it.
        digger_bodyPos = transform.position;
        Sc_MenusChangeTools = GameObject.Find("Conveyor_Entirety").GetComponent<MenusChangeTools>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.name == "车1")
        {
            // The checks are separate ifs, but the names are distinct, so at most one of them
            // matches a given collider.
            otherGameObject = other.transform.gameObject;
            index = 0;
            isOpen = true;

        }
        if (other.transform.name == "车2")
        {
            otherGameObject = other.transform.gameObject;
            index = 1;
            isOpen = true;
        }
        if (other.transform.name == "车3")
        {
            otherGameObject = other.transform.gameObject;
            index = 2;
            isOpen = true;
        }
        if (other.transform.name == "车4")
        {
            otherGameObject = other.transform.gameObject;
            index = 3;
            isOpen = true;
        }
        if (other.transform.name == "车5")
        {
            otherGameObject = other.transform.gameObject;
            index = 4;
            isOpen = true;
        }
        if (other.transform.name == "车6")
        {
            otherGameObject = other.transform.gameObject;
            index = 5;
            isOpen = true;
        }
        if (other.transform.name == "车7")
        {
            otherGameObject = other.transform.gameObject;
            index = 6;
            isOpen = true;
        }
        if (other.transform.name == "车8")
        {
            otherGameObject = other.transform.gameObject;
            index = 7;
            isOpen = true;
        }
        if (other.transform.name == "车9")
        {
            otherGameObject = other.transform.gameObject;
            index = 8;
            isOpen = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == otherGameObject) isOpen = false;
    }

    void Update()
    {
        if (isOpen)
        {
            // Unlike BigArmCollider, this uses the socket's current position rather than the
            // stored digger_bodyPos.
            colliderDistance = Vector3.Distance(otherGameObject.transform.position, transform.position);

            // Installing works only while a body overlaps; MenusBodyDragEvent sets startInstall on
            // a close drop, and it is cleared before the first yield.
            if (startInstall)
            {
                StartCoroutine(LoadingDiggerDemo());
            }
        }
        //渲染后重新设置重心
        if (isChangeCenterOfMass)
        {
            // body is this socket's first child, and centerofmass is the spawned prefab's first
            // child; that child's local position becomes the centre of mass.
            body.rigidbody2D.centerOfMass = centerofmass.transform.localPosition;
            isChangeCenterOfMass = false;
        }
    }
    //更换挖掘车的车体

    IEnumerator LoadingDiggerDemo()
    {
        isOpen = false;
        startInstall = false;
        yield return new WaitForSeconds(0.6f);

        GameObject go = Instantiate(diggerDemos[index], transform.position, Quaternion.identity) as GameObject;
        go.transform.parent = this.transform;
        App.MgrData.C_SaveCarInfo.carBodyName = otherGameObject.name;
        otherGameObject.transform.gameObject.SetActive(false);
        bgCursor.SetActive(false);
        Sc_MenusChangeTools.tools = MenusChangeTools.Tool.Wheels;
        Sc_MenusChangeTools.isMove = true;
        // GetChild(0) is the same object as go only when the socket had no children before this
        // install, whereas centerofmass comes straight from go.
        body = transform.GetChild(0).gameObject;
        centerofmass = go.transform.GetChild(0);

        // The spawned prefab must carry a CursorPosition, or GetComponent returns null and these
        // reads throw.
        T_LeftWheel = go.GetComponent<CursorPosition>().T_LeftWheel;
        T_RightWheel = go.GetComponent<CursorPosition>().T_RightWheel;
        T_BigArm = go.GetComponent<CursorPosition>().T_BigArm;
        T_SmallArm = go.GetComponent<CursorPosition>().T_SmallArm;
        T_Tool = go.GetComponent<CursorPosition>().T_Tool;
    }
}
