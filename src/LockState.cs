/*
 * Greys this sprite and shows its lock overlay on free or ApplePay builds until the game is
 * unlocked. Paid builds and unlocked data get the lock removed, and other export types are left
 * untouched.
 */
using UnityEngine;

public class LockState : MonoBehaviour {

	public GameObject _lock;
	void Start () {
		switch(App.MgrConfig._ExportType){
		case ExportType.GoogleFree:
		case ExportType.AmazonFree:
		case ExportType.ApplePay:
			if(!App.MgrData._Unlock){
				_lock.SetActive(true);
				GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
				// Items tagged Wheel also tint the first two children of their parent.
				if(transform.tag == "Wheel"){
					transform.parent.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
					transform.parent.GetChild(1).GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
				}
			}else{
				DestroyLock();
			}
			break;
		case ExportType.GooglePaid:
		case ExportType.AmazonPaid:
			DestroyLock();
			break;
		}
	}

	/// <summary>
	/// Also reached through the DestroyLock broadcast in MS_Assembly after a purchase.
	/// </summary>
	void DestroyLock () {
		_lock.SetActive(false);
		GetComponent<SpriteRenderer>().color = Color.white;
		if(transform.tag == "Wheel"){
			transform.parent.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
			transform.parent.GetChild(1).GetComponent<SpriteRenderer>().color = Color.white;       
		}
	}
}
