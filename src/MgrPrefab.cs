using System;
using UnityEngine;

/// <summary>
/// Opens the parent gate and the unlock view, built in code with the objects their scripts wire.
/// </summary>
public class MgrPrefab {

    // The store's product that unlocks all paid parts.
    private string m_ProductID = "unlock_all";

    /// <summary>
    /// Opens the parent gate; passed runs once the right answer is released.
    /// </summary>
    public void CreateNumLockView(Action passed)
    {
        GameObject go = new GameObject("NumLockView");
        go.AddComponent<UIPanel>();
        go.AddComponent<Animator>();
        NumLockView view = go.AddComponent<NumLockView>();
        view._Close = Child(go, "Close");
        view._AddNum1 = Child(go, "AddNum1").AddComponent<UILabel>();
        view._AddNum2 = Child(go, "AddNum2").AddComponent<UILabel>();
        view._QuePos = Child(go, "QuePos").transform;
        view._HiEn = Child(go, "HiEn");
        view._HiCn = Child(go, "HiCn");
        view._Anses = new GameObject[3];
        view._AnsNums = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            view._Anses[i] = Child(go, "Ans" + i);
            view._AnsNums[i] = view._Anses[i].AddComponent<UILabel>();
        }
        view.Init(passed);
    }

    /// <summary>
    /// Opens the unlock view for the product; purchased runs with the product id when the store
    /// reports it paid, cancel when the view is closed in CloseView mode.
    /// </summary>
    public void CreateUnlockView(Action<string> purchased, UnlockView.CloseMode closeMode, Action cancel)
    {
        UnlockView.ProductID = m_ProductID;
        App.MgrUnlock._PurchasedHandle = purchased;
        GameObject go = new GameObject("UnlockView");
        go.AddComponent<UIPanel>();
        UnlockView view = go.AddComponent<UnlockView>();
        view._Close = Child(go, "Close");
        view._Get = Child(go, "Get");
        view._Restore = Child(go, "Restore");
        // The restore button shows "Restore" in the Apple edition and "Later" in the free ones.
        view._Restores = new GameObject[] { Child(view._Restore, "RestoreText") };
        view._Laters = new GameObject[] { Child(view._Restore, "LaterText") };
        view._Waite = Child(go, "Waite");
        view._Waite.SetActive(false);
        view._Chinese = Child(go, "Chinese");
        view._English = Child(go, "English");
        view.Init(closeMode, cancel);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
