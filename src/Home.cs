/*
 * A lock/unlock button that needs two clicks to open _NextLevel. The first click swaps the lock
 * sprite for the unlock sprite and starts a two-second timer that locks it again; a click while
 * unlocked loads the level. m_PressLock ignores presses and clicks for half a second after each
 * click. The _Lock setter runs the scale, fade and shake tweens that swap the two sprites.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Home : MonoBehaviour {

    public GameObject _LockSprite;
    public GameObject _UnlockSprite;
    public string _NextLevel;

    private bool m_PressLock = false;
    private bool m_Lock = true;
    /// <summary>
    /// Assigning _Lock always tweens, even when the value does not change. ShowLock writes m_Lock
    /// directly so it can reset the button without these tweens.
    /// </summary>
    public bool _Lock
    {
        get
        {
            return m_Lock;
        }
        set
        {
            m_Lock = value;
            if (m_Lock)
            {
                TweenScale.Begin(_LockSprite, 0.3f, new Vector3(1, 1, 1));
                TweenAlpha.Begin(_LockSprite, 0.3f, 1);

                TweenScale.Begin(_UnlockSprite, 0.3f, Vector3.zero);
                TweenAlpha.Begin(_UnlockSprite, 0.3f, 0);

                App.MgrTool.TweenShake(_LockSprite, 0.3f);
            }
            else
            {
                _UnlockSprite.SetActive(true);
                TweenScale.Begin(_UnlockSprite, 0.3f, new Vector3(1, 1, 1));
                TweenAlpha.Begin(_UnlockSprite, 0.3f, 1);

                TweenScale.Begin(_LockSprite, 0.3f, Vector3.zero);
                TweenAlpha.Begin(_LockSprite, 0.3f, 0);
                App.MgrTool.TweenShake(_UnlockSprite, 0.3f);
            }
        }
    }
    void Start ()
    {
        _UnlockSprite.transform.localScale = Vector3.zero;
    }

    void OnPress(bool isDown) 
    {
        // Returning on both down and up means no press scale is applied while the half-second
        // click lock is active.
        if (m_PressLock) return;
        if (isDown)
        {
            if(_Lock) TweenScale.Begin(_LockSprite, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            else TweenScale.Begin(_UnlockSprite, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
        }
        else
        {
            if(_Lock) TweenScale.Begin(_LockSprite, 0.2f, new Vector3(1f, 1f, 1f));
            else TweenScale.Begin(_UnlockSprite, 0.2f, new Vector3(1f, 1f, 1f));
        }
    }
    void OnClick()
    {
        if (m_PressLock) return;
        m_PressLock = true;
        App.MgrTool.YieldMethod(0.5f, () =>
        {
            m_PressLock = false;
        });
        if(_Lock)
        {
            _Lock = false;
            App.MgrAudio.MultPlay("button_press", 1, 1);
            // A second click within two seconds loads the level; otherwise IE_ReLock sets the lock
            // again.
            StartCoroutine(IE_ReLock());
        }
        else
        {
            App.MgrAudio.MultPlay("button_press", 1, 1);
            App.MgrLevel.Load(_NextLevel, 0.3f, LoadType.LoadingCacheStreamFadeAsync);
            TweenScale.Begin(_UnlockSprite, 0.2f, new Vector3(1, 1, 1));
        }
    }
    private IEnumerator IE_ReLock()
    {
        yield return new WaitForSeconds(2);
        _Lock = true;
    }

    public void ShowLock()
    {
        // Both sprites start at zero scale, so the lock grows in from nothing while the unlock
        // sprite stays hidden.
        _LockSprite.transform.localScale = new Vector3(0, 0, 0);
        _UnlockSprite.transform.localScale = new Vector3(0, 0, 0);
        m_Lock = true;
        TweenScale.Begin(_LockSprite, 0.3f, new Vector3(1, 1, 1));
        App.MgrTool.TweenShake(_LockSprite, 0.3f);
    }
}
