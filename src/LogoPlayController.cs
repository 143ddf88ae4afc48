/*
 * Drives the logo scene. Public methods start the brand sound and the logo tweens, play single
 * clips, or wait two seconds before streaming in the Title scene. While the component is enabled,
 * a tap skips straight to Title.
 */
using UnityEngine;
using System.Collections;

public class LogoPlayController : MonoBehaviour {

    public GameObject G_Logo;

    void OnEnable()
    {
        FingerGestures.OnTap += new FingerGestures.TapEventHandler(OnTap);
    }

    void OnDisable()
    {
        // Removing a newly built delegate works because delegates for the same method and target
        // compare equal. The subscription made in OnEnable is dropped, so no tap reaches a
        // disabled logo.
        FingerGestures.OnTap -= new FingerGestures.TapEventHandler(OnTap);
    }

    void OnTap(Vector2 fingerPos, int tapCount)
    {
        App.MgrLevel.Load("Title", 0, LoadType.StreamAsync);
    }

    public void LoadNextScene()
    {
        StartCoroutine(IE_LoadNextScene());
    }

    public void PlayAudio()
    {
        App.MgrAudio.Play("fenrivex_brand", false, 1, 1);
        G_Logo.GetComponent<TweenAlpha>().enabled = true;
        G_Logo.GetComponent<TweenPosition>().enabled = true;
    }

    public void Logo_braking()
    {
        App.MgrAudio.Play("logo_braking", false, 1, 1);
    }

    public void Logo_changetire_1()
    {
        App.MgrAudio.Play("logo_changetire_1", false, 1, 1);
    }

    public void Logo_changetire_2()
    {
        App.MgrAudio.Play("logo_changetire_2", false, 1, 1);
    }

    public void Logo_stars()
    {
        App.MgrAudio.Play("logo_newcar", false, 1, 1);
    }

    public void Logo_horn()
    {
        App.MgrAudio.Play("logo_horn", false, 1, 1);
    }

    public void Logo_digger_out()
    {
        App.MgrAudio.Play("logo_digger_out", false, 1, 1);
    }

    IEnumerator IE_LoadNextScene()
    {
        yield return new WaitForSeconds(2);
        App.MgrLevel.Load("Title", 0, LoadType.StreamAsync);
    }
}
