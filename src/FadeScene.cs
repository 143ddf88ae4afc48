using System.Collections;
using UnityEngine;

/// <summary>
/// Screen cover on the App object: fading out covers the screen, fading in uncovers it from black.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class FadeScene : MonoBehaviour {

    public const float c_FadeTime = 0.3f;

    private static FadeScene m_Instance;
    private SpriteRenderer m_Cover;

    private void Awake()
    {
        m_Instance = this;
        m_Cover = GetComponent<SpriteRenderer>();
        m_Cover.color = new Color(0, 0, 0, 0);
    }

    public static void FadeIn()
    {
        m_Instance.Fade(1, 0);
    }

    public static void FadeOut()
    {
        m_Instance.Fade(0, 1);
    }

    private void Fade(float from, float to)
    {
        StopAllCoroutines();
        StartCoroutine(IE_Fade(from, to));
    }

    private IEnumerator IE_Fade(float from, float to)
    {
        Color color = m_Cover.color;
        for (float t = 0; t < c_FadeTime; t += Time.deltaTime)
        {
            color.a = Mathf.Lerp(from, to, t / c_FadeTime);
            m_Cover.color = color;
            yield return null;
        }
        color.a = to;
        m_Cover.color = color;
    }
}
