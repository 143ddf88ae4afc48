/*
 * Installs a small arm part onto the digger when one of the parts 吊臂小1 to 吊臂小10 enters this
 * trigger. Entry records the part, sets the static isInstall and stores this slot's position.
 * While isInstall holds, Update publishes the part's distance from that position in the static
 * smallColliderDis. Once the static _StartInstall is set and the slot has no sprite yet,
 * ChangeSmallArmSprite copies the part's sprite and saves its name. It then hides the part,
 * advances the cursor and switches the menu to the top tool.
 */
using UnityEngine;
using System.Collections;

public class SmallArmCollider : MonoBehaviour
{
    public static bool isInstall = false;
    [HideInInspector]
    public GameObject smallArmOther;
    public GameObject G_PartEffect;
    public static bool _StartInstall;
	public static float smallColliderDis;
	public static Vector3 digger_smallArmPos;
	private MenusChangeTools Sc_MenusChangeTools;
	
	void Start()
    {
		Sc_MenusChangeTools = GameObject.Find("Conveyor_Entirety").GetComponent<MenusChangeTools>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only these ten exact names are accepted; any other collider entering is ignored.
        if (other.transform.name == "吊臂小1" || other.transform.name == "吊臂小2" || other.transform.name == "吊臂小3" || other.transform.name == "吊臂小4" || other.transform.name == "吊臂小5" ||
             other.transform.name == "吊臂小6" || other.transform.name == "吊臂小7" || other.transform.name == "吊臂小8" || other.transform.name == "吊臂小9" || other.transform.name == "吊臂小10")
        {
            smallArmOther = other.transform.gameObject;
            isInstall = true;
            digger_smallArmPos = transform.position; //记录零件与数字标的初始坐标距离
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Cleared only when the arm part itself leaves.
        if (other.gameObject == smallArmOther) isInstall = false;
    }
	
	void Update()
	{
		if (isInstall) {
			smallColliderDis = Vector3.Distance(smallArmOther.transform.position, digger_smallArmPos);
			// Because of the null-sprite check, a slot installs only once; after its sprite is
			// assigned this never starts again.
			if (_StartInstall && transform.GetComponent<SpriteRenderer>().sprite == null) {
				StartCoroutine(ChangeSmallArmSprite()); 
			}
		}
	}
	
	IEnumerator ChangeSmallArmSprite() //吊臂小
	{
		// Both flags are cleared before the wait so that Update does not start this coroutine
		// again during the 0.6 s delay.
		_StartInstall = false;
		isInstall = false;
		yield return new WaitForSeconds(0.6f);
		InitPartEffect();
		App.MgrAudio.MultPlay("welding",1f,1f);
		transform.GetComponent<SpriteRenderer>().sprite = smallArmOther.transform.GetComponent<SpriteRenderer>().sprite; //赋值吊臂
		App.MgrData.C_SaveCarInfo.carSmallArmName = smallArmOther.name; //保存吊臂
		smallArmOther.transform.gameObject.SetActive(false);
		CursorPosition.cursorCount ++; //手指更新坐标
		IsDrag.IsDraging = false; //是否继续拖拽零件
		Sc_MenusChangeTools.tools = MenusChangeTools.Tool.TopTool; //更换选择菜单				
		Sc_MenusChangeTools.isMove = true; //是否切换到当前菜单
	}
	
	void InitPartEffect()
	{
		GameObject g = Instantiate(G_PartEffect,transform.position,Quaternion.identity) as GameObject;
		g.GetComponent<SpriteRenderer>().sortingOrder = -25;
		g.SetActive(true);
		Destroy(g,2);
	}
}
