/*
 * Drives the purchase view for the product named in the static ProductID, which must be set before
 * Start. Start registers CancelHandle as MgrUnlock's cancel and failure callback, requests the
 * product, then sets up the language and the per-export-type buttons. On ApplePay, Get and Restore
 * show the wait overlay and call Unlock or Restore, optionally behind a NumLockView. On AmazonFree
 * and GoogleFree, Get opens the store page after the question and the Restore button closes the
 * view. Init chooses whether closing returns to Title or calls a cancel handler.
 */
using UnityEngine;
using System;

public class UnlockView : MonoBehaviour {

    public static string ProductID;
    public GameObject _Close;
    public GameObject _Get;
    public GameObject _Restore;
    public GameObject _Waite;
    public GameObject _Chinese;
    public GameObject _English;
    public GameObject[] _Restores;
    public GameObject[] _Laters;
    /// <summary>
    /// When true, ApplePay purchase and restore first require passing a NumLockView.
    /// </summary>
    public bool _UseKidLock;
    public enum CloseMode
    {
        ReturnTitle,
        CloseView
    }
    /// <summary>
    /// Invoked on close only in CloseView mode; ReturnTitle loads Title and ignores it.
    /// </summary>
    private Action m_CancelHandle;
    //关闭界面时仅仅关闭本界面或者返回主场景
    private CloseMode m_CloseMode;
    private void Start()
    {
        // The scene stays locked while this view is open and is unlocked by the close button, or by
        // the later button of the free builds.
        App.MgrScene.Lock();
        // A store cancel and a store failure both just hide the wait overlay, so the buttons
        // respond again.
        App.MgrUnlock._CancelHandle = CancelHandle;
        App.MgrUnlock._FailedHandle = CancelHandle;
        App.MgrUnlock.GetProduct(ProductID);
        InitLanguage();
        InitListener();
        // Only logs; a null handler is tolerated because every call site checks it before
        // invoking.
        if (m_CancelHandle == null) UnityEngine.Debug.Log("Close handle is null ! ");
        // Export types other than these three leave both button groups as the prefab set them.
        switch (App.MgrConfig._ExportType)
        {
            case ExportType.ApplePay:
                foreach (GameObject go in _Restores)
                {
                    go.SetActive(true);
                }
                foreach (GameObject go in _Laters)
                {
                    go.SetActive(false);
                }
                break;
            case ExportType.GoogleFree:
            case ExportType.AmazonFree:
                foreach (GameObject go in _Restores)
                {
                    go.SetActive(false);
                }
                foreach (GameObject go in _Laters)
                {
                    go.SetActive(true);
                }
                break;
        }
    }

    public void Init(CloseMode closeMode = CloseMode.ReturnTitle, Action cancelHandle = null)
    {
        m_CloseMode = closeMode;
        m_CancelHandle = cancelHandle;
    }

    private void InitLanguage()
    {
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            _Chinese.SetActive(true);
            _English.SetActive(false);
        }
        else
        {
            _English.SetActive(true);
            _Chinese.SetActive(false);
        }
    }

    /// <summary>
    /// _Waite doubles as a busy flag: while it is active, ApplePay Get and Restore clicks return
    /// early.
    /// </summary>
    private void CancelHandle()
    {
        _Waite.SetActive(false);
    }
    private void InitListener()
    {
        UIEventListener.Get(_Close).onClick += (go) =>
        {
            App.MgrScene.Unlock();
            if (m_CloseMode == CloseMode.ReturnTitle)
            {
                App.MgrLevel.Load("Title", 0, LoadType.LoadingCacheStreamFadeAsync);
            }
            else
            {
                if(m_CancelHandle != null)m_CancelHandle();
            }
            Destroy(gameObject);
        };
        // Only ApplePay, AmazonFree and GoogleFree get Get and Restore listeners from this code;
        // the close button above is wired for every type.
        switch (App.MgrConfig._ExportType)
        {
            case ExportType.ApplePay:
                UIEventListener.Get(_Get).onClick += (go) =>
                {
                    if (_Waite.activeSelf) return;
                    if (_UseKidLock)
                    {
                        // The wait overlay is shown only after the question is passed, so closing
                        // the NumLockView leaves the buttons usable.
                        App.MgrPrefab.CreateNumLockView(() =>
                        {
                            _Waite.SetActive(true);
                            App.MgrUnlock.Unlock(ProductID);
                        });
                    }
                    else
                    {
                        _Waite.SetActive(true);
                        App.MgrUnlock.Unlock(ProductID);
                    }

                };
                UIEventListener.Get(_Restore).onClick += (go) =>
                {
                    if (_Waite.activeSelf) return;
                    if (_UseKidLock)
                    {
                        App.MgrPrefab.CreateNumLockView(() =>
                        {
                            _Waite.SetActive(true);
                            App.MgrUnlock.Restore();
                        });
                    }
                    else
                    {
                        _Waite.SetActive(true);
                        App.MgrUnlock.Restore();
                    }
                    
                };
                break;
            case ExportType.AmazonFree:
                UIEventListener.Get(_Get).onClick += (go) =>
                {
                    App.MgrAudio.MultPlay("button_press", 1, 1);
                    // Passing the question here only opens the store URL; nothing is bought and
                    // this view stays open.
                    App.MgrPrefab.CreateNumLockView(() =>
                    {
                        Application.OpenURL(App.MgrConfig._StoreUrlAmazon);
                    });

                };
                // In these builds the restore button acts as a later button and closes like the
                // close button.
                UIEventListener.Get(_Restore).onClick += (go) =>
                {
                    App.MgrAudio.MultPlay("button_press", 1, 1);
                    App.MgrScene.Unlock();
                    if (m_CloseMode == CloseMode.ReturnTitle)
                    {
                        App.MgrLevel.Load("Title", 0, LoadType.LoadingCacheStreamFadeAsync);
                    }
                    else
                    {
                        if (m_CancelHandle != null) m_CancelHandle();
                    }
                    Destroy(gameObject);
                };
                break;
            case ExportType.GoogleFree:
                UIEventListener.Get(_Get).onClick += (go) =>
                {
                    App.MgrAudio.MultPlay("button_press", 1, 1);
                    App.MgrPrefab.CreateNumLockView(() =>
                    {
                        Application.OpenURL(App.MgrConfig._StoreUrlGoogle);
                    });

                };
                UIEventListener.Get(_Restore).onClick += (go) =>
                {
                    App.MgrAudio.MultPlay("button_press", 1, 1);
                    App.MgrScene.Unlock();
                    if (m_CloseMode == CloseMode.ReturnTitle)
                    {
                        App.MgrLevel.Load("Title", 0, LoadType.LoadingCacheStreamFadeAsync);
                    }
                    else
                    {
                        if (m_CancelHandle != null) m_CancelHandle();
                    }
                    Destroy(gameObject);
                };
                break;
        }

    }
}
