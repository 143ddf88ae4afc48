using System;

/// <summary>
/// In-app purchase through the store: the product, buying it and restoring it. The store's answers
/// go to the handlers of the open unlock view.
/// </summary>
public class MgrUnlock {

    public Action _CancelHandle;
    public Action _FailedHandle;
    // Runs with the product id when the store reports it paid; set by MgrPrefab.CreateUnlockView.
    public Action<string> _PurchasedHandle;

    public void GetProduct(string productId)
    {
        AppStore.RequestProduct(productId, _FailedHandle);
    }

    public void Unlock(string productId)
    {
        AppStore.Purchase(productId, _PurchasedHandle, _FailedHandle);
    }

    public void Restore()
    {
        AppStore.Restore(_PurchasedHandle, _CancelHandle);
    }
}
