/*
 * Relays animation events on this object's Animator to App.MgrAudio, each event passing one clip
 * name to play, overlap, stop, loop or pick at random.
 */
using UnityEngine;

[AddComponentMenu("Norvalia/AE_Audio")]
[RequireComponent(typeof(Animator))]
public class AE_Audio : MonoBehaviour {

    public void AE_PlayAudio(string audioName)
    {
        App.MgrAudio.Play(audioName);
    }

    public void AE_MultPlayAudio(string audioName)
    {
        App.MgrAudio.MultPlay(audioName);
    }

    public void AE_StopAudio(string audioName)
    {
        App.MgrAudio.Stop(audioName);
    }

    public void AE_PlayLoopAudio(string audioName)
    {
        App.MgrAudio.Play(audioName, true);
    }

    public void AE_PlayRandomAudio(string audioNames)
    {
        string[] names = audioNames.Split(new char[] { ' ' });
        // Integer Random.Range excludes its upper bound, so each space-separated name is equally
        // likely.
        int index = Random.Range(0, names.Length);
	    App.MgrAudio.MultPlay(names[index]);
    }
}
