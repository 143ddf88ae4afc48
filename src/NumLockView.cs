/*
 * Shows a simple addition question with three answer buttons and calls the handler given to Init
 * only when the correct answer is released. InitData puts the true sum in a random slot and two
 * distinct wrong sums, off by 1 to 5 either way, in the other two slots. Pressing a wrong answer
 * plays the Shake animation and destroys the view. The close button destroys the view without
 * calling the handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class NumLockView : MonoBehaviour {

    public GameObject _Close;
    public UILabel _AddNum1;
    public UILabel _AddNum2;
    public Transform _QuePos;
    public GameObject _HiEn;
    public GameObject _HiCn;
    public GameObject[] _Anses;
    public UILabel[] _AnsNums;

    //回调函数
    private  Action m_PassedHandle;
    private int m_TrueAnsID;
    private Animator m_Anim;
    private void Start()
    {
        InitData();
        if(Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            _HiCn.SetActive(true);
            _HiEn.SetActive(false);
        }
        else
        {
            _HiCn.SetActive(false);
            _HiEn.SetActive(true);
        }
        m_Anim = GetComponent<Animator>();
        UIEventListener.Get(_Close).onPress += (go, isDown) => { if (isDown) Destroy(gameObject);      };
        foreach (GameObject ans in _Anses)
        {
            UIEventListener.Get(ans).onPress += OnAnsPress;
        }
    }

    private void InitData()
    {
        // Integer Random.Range excludes its max, so add1 is 10 to 20 and add2 is 1 to 10, giving
        // sums from 11 to 30.
        int add1 = UnityEngine.Random.Range(10, 21);
        int add2 = UnityEngine.Random.Range(1, 11);
        int ans = add1 + add2;
        int error1 = RandomExcept(-5, 6, 0);
        int ans1 = ans + error1;
        // The second offset excludes both 0 and error1, so the two wrong answers differ from each
        // other and from the true sum.
        int ans2 = ans + RandomExcept(-5, 6, 0,error1);
        m_TrueAnsID = UnityEngine.Random.Range(0, 3);
        int otherAns = RandomExcept(0, 3, m_TrueAnsID);
        // The slot indices 0, 1 and 2 add up to 3, so the remaining slot is 3 minus the other two.
        // This relies on _AnsNums having exactly three labels. Example: true slot 2 and other slot
        // 0 give otherAns1 = 1.
        int otherAns1 = _AnsNums.Length - m_TrueAnsID - otherAns;

        _AddNum1.text = add1.ToString();
        _AddNum2.text = add2.ToString();
        _AnsNums[m_TrueAnsID].text = ans.ToString();
        _AnsNums[otherAns].text = ans1.ToString();
        _AnsNums[otherAns1].text = ans2.ToString();
    }

    //比较简单的答题
    private void OnAnsPress(GameObject go, bool isDown)
    {
        if(isDown)
        {
            //应用普通动画与震动动画
            TweenPress(go);
            // A wrong answer schedules destruction on the down event, so its release does nothing
            // further.
            if (go != _Anses[m_TrueAnsID])
            {
                m_Anim.Play("Shake");
                Destroy(gameObject, 0.6f);
            }
        }
        else 
        {
            if (go == _Anses[m_TrueAnsID])
            {
                // The correct button moves to _QuePos. The handler runs at 0.5 s, before the view
                // is destroyed at 0.6 s.
                TweenPosition.Begin(go, 0.3f, _QuePos.localPosition);
                //Yield回调
                if (m_PassedHandle != null)
                {
                    YieldMethod(() =>
                    {
                        m_PassedHandle();
                    }, 0.5f);
                }
                Destroy(gameObject, 0.6f);
            }
        }
    }
    #region 工具
    //延迟函数
    public void YieldMethod(Action method,float yieldTime)
    {
        StartCoroutine(IE_YieldMethod(method, yieldTime));
    }
    private IEnumerator IE_YieldMethod(Action method, float yieldTime)
    {
        yield return new WaitForSeconds(yieldTime);
        if(method != null)
        {
            method();
        }
    }
    //点击普通动画
    public void TweenPress(GameObject gameObject, float duration = 0.2f, float to = 1.2f)
    {
        // The return tween to startScale begins after 0.1 s, before the 0.2 s grow tween has
        // finished.
        Vector3 startScale = gameObject.transform.localScale;
        TweenScale.Begin(gameObject, duration, startScale * to);
        YieldMethod(() => { TweenScale.Begin(gameObject, duration, startScale); }, 0.1f);
    }
    //随机除去
    private int RandomExcept(int min,int max,int except)
    {
        // Retries by recursion until the value differs from except, so the range must contain at
        // least one other value.
        int result = UnityEngine.Random.Range(min, max);
        if(result == except)
        {
            return RandomExcept(min, max, except);
        }
        return result;
    }
    private int RandomExcept(int min, int max, int except1,int except2)
    {
        int result = UnityEngine.Random.Range(min, max);
        if (result == except1 || result == except2)
        {
            return RandomExcept(min, max, except1,except2);
        }
        return result;
    }
    #endregion

    public void Init(Action _passedHandle)
    {
        m_PassedHandle = _passedHandle;
    }
}
