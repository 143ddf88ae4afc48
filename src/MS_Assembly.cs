/*
 * Gates paid content. Returns true if the game is unlocked, on paid builds or on unlisted export
 * types; otherwise it opens the unlock view and returns false.
 */
using UnityEngine;
using System;

public class MS_Assembly : MgrScene {

	public GameObject _LockRoot;

	public bool CheckUnlockView (Action binding, Action backing) {
		if(App.MgrData._Unlock){
			return true;
		}
		switch(App.MgrConfig._ExportType){
		case ExportType.GoogleFree:
		case ExportType.AmazonFree:
		case ExportType.ApplePay:
			App.MgrPrefab.CreateUnlockView(new Action<string>((string id) => {
				App.MgrData._Unlock = true;
				_LockRoot.BroadcastMessage("DestroyLock");
				// After a purchase, binding runs only while an UnlockView still exists; backing is
				// handed to the view.
				if(binding != null && UnityEngine.Object.FindObjectOfType<UnlockView>()){
					binding();
				}
			}), UnlockView.CloseMode.CloseView, backing);
			return false;
		case ExportType.GooglePaid:
		case ExportType.AmazonPaid:
			return true;
		default:
			return true;
		}
	}
}
