/*
 * Fades a black cover sprite on the App object. FadeOut raises its alpha from 0 to 1 over
 * FadeTime, and FadeIn lowers it back to 0. Each new fade stops the one running, so the latest
 * call wins.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Screen cover on the App object: fading out covers the screen, fading in uncovers it from black.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class FadeScene : MonoBehaviour {

    public static float FadeTime = 0.3f;

    private void Awake()
    {
        GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
    }

    public static void FadeIn()
    {
        Cover().Fade(1, 0);
    }

    public static void FadeOut()
    {
        Cover().Fade(0, 1);
    }

    private static FadeScene Cover()
    {
        return App.MgrTool.GetComponent<FadeScene>();
    }

    private void Fade(float from, float to)
    {
        StopAllCoroutines();
        StartCoroutine(IE_Fade(from, to));
    }

    private IEnumerator IE_Fade(float from, float to)
    {
        SpriteRenderer cover = GetComponent<SpriteRenderer>();
        Color color = cover.color;
        // With FadeTime 0.3 and 0.1 s frames, a fade out steps through alpha 0, 0.33 and 0.67. The
        // line after the loop then sets alpha to exactly 1.
        for (float t = 0; t < FadeTime; t += Time.deltaTime)
        {
            color.a = Mathf.Lerp(from, to, t / FadeTime);
            cover.color = color;
            yield return null;
        }
        color.a = to;
        cover.color = color;
    }
}
