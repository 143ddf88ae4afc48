/*
 * Installs the digger's top tool when one of the parts 工具1 to 工具5 enters this trigger, using the
 * same flow as the small arm slot. Entry stores the part and the slot position and sets isInstall.
 * Update then publishes topColliderDis, and starts ChangeTopToolSprite once _StartInstall is set
 * and the slot is empty. That coroutine copies and saves the tool and hides the part. It sets
 * WaitTimeAni.isStartCoroutine to begin the exit sequence, switches the menu to Eixt, flags a
 * center-of-mass change and plays the finish sound 3.5 s later.
 */
using UnityEngine;
using System.Collections;

public class TopToolCollider : MonoBehaviour
{
    public static bool isInstall = false;
    [HideInInspector]
    public GameObject topToolOther;
    public GameObject G_PartEffect;
    public static bool _StartInstall;
	public static Vector3 digger_toolsPos;
	public static float topColliderDis;
	private MenusChangeTools Sc_MenusChangeTools;
	
	void Start()
	{
		Sc_MenusChangeTools = GameObject.Find("Conveyor_Entirety").GetComponent<MenusChangeTools>();
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.transform.name == "工具1"|| other.transform.name == "工具2" || other.transform.name == "工具3" || other.transform.name == "工具4" || other.transform.name == "工具5") {
			topToolOther = other.transform.gameObject;
			isInstall = true;
			digger_toolsPos = transform.position; //记录零件与工具铲头的初始坐标距离
		}			      
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		// Only the tracked part leaving clears the flag; other colliders exiting have no effect.
		if (other.gameObject == topToolOther) isInstall = false;
	}
	
	void Update()
	{
		if (isInstall) {
			topColliderDis = Vector3.Distance(topToolOther.transform.position, digger_toolsPos);
			// The empty-sprite check limits installation to once per slot.
			if (_StartInstall && transform.GetComponent<SpriteRenderer>().sprite == null) {
				StartCoroutine(ChangeTopToolSprite()); 
			}
		}
	}
	
	IEnumerator ChangeTopToolSprite() //工具
	{
		// Both flags are cleared before the wait so that Update cannot start a second install
		// during the delay.
		isInstall = false;
		_StartInstall = false;
		yield return new WaitForSeconds(0.6f);
		InitPartEffect();
		App.MgrAudio.MultPlay("welding",1f,1f); //安装工具音效
		transform.GetComponent<SpriteRenderer>().sprite = topToolOther.transform.GetComponent<SpriteRenderer>().sprite; //赋值工具
		App.MgrData.C_SaveCarInfo.carToolName = topToolOther.name; //保存工具
		topToolOther.SetActive(false); //关闭零件
		WaitTimeAni.isStartCoroutine = true; //显示等待时间动画
		CursorPosition.cursorCount ++; //手指更新坐标
		Sc_MenusChangeTools.tools = MenusChangeTools.Tool.Eixt; //更换选择菜单				
		Sc_MenusChangeTools.isMove = true; //是否切换到当前菜单	
		DiggerDemoSelect.isChangeCenterOfMass = true; //是否改变重心
		yield return new WaitForSeconds(3.5f);
		App.MgrAudio.Play("build_finish", false, 1f, 1f); //嵌入工具音效
	}
	
	void InitPartEffect()
	{
		GameObject g = Instantiate(G_PartEffect,transform.position,Quaternion.identity) as GameObject;
		g.GetComponent<SpriteRenderer>().sortingOrder = -15;
		g.SetActive(true);
		Destroy(g,2);
	}
}
