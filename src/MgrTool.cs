using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Small timed helpers run on the App object, so they go on across level loads.
/// </summary>
public class MgrTool : MonoBehaviour {

    private float m_ShakeTime = 0.4f;
    private float m_ShakeAngle = 10;

    /// <summary>
    /// After the delay, wobbles the object about z for a moment and puts it back as it was. Callers
    /// that start a scale tween with it pass that tween's length, so the shake follows the tween.
    /// </summary>
    public void TweenShake(GameObject target, float delay)
    {
        StartCoroutine(IE_TweenShake(target, delay));
    }

    /// <summary>
    /// Runs the method after the given seconds.
    /// </summary>
    public void YieldMethod(float yieldTime, Action method)
    {
        StartCoroutine(IE_YieldMethod(yieldTime, method));
    }

    private IEnumerator IE_TweenShake(GameObject target, float delay)
    {
        yield return new WaitForSeconds(delay);
        Quaternion start = target.transform.localRotation;
        for (float t = 0; t < m_ShakeTime; t += Time.deltaTime)
        {
            // A sine wobble that dies away over the shake.
            float angle = Mathf.Sin(t * 40) * m_ShakeAngle * (1 - t / m_ShakeTime);
            target.transform.localRotation = start * Quaternion.Euler(0, 0, angle);
            yield return null;
        }
        target.transform.localRotation = start;
    }

    private IEnumerator IE_YieldMethod(float yieldTime, Action method)
    {
        yield return new WaitForSeconds(yieldTime);
        method();
    }
}
