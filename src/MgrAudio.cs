using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sounds by clip name from Resources/Audio/ on sources on the App object.
/// </summary>
public class MgrAudio : MonoBehaviour {

    // One source per clip name for Play, Stop and IsPlaying.
    private Dictionary<string, AudioSource> m_Sources = new Dictionary<string, AudioSource>();

    /// <summary>
    /// Plays the clip on its own source and returns that source; a loop already playing goes on.
    /// </summary>
    public AudioSource Play(string name, bool loop = false, float volume = 1, float pitch = 1)
    {
        AudioSource source;
        if (!m_Sources.TryGetValue(name, out source))
        {
            source = NewSource(name);
            m_Sources[name] = source;
        }
        if (source.loop && source.isPlaying) return source;
        source.loop = loop;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        return source;
    }

    /// <summary>
    /// Plays the clip once on a new source, so plays of one clip overlap; the source goes when done.
    /// </summary>
    public void MultPlay(string name, float volume = 1, float pitch = 1)
    {
        AudioSource source = NewSource(name);
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        StartCoroutine(IE_DestroyWhenDone(source));
    }

    public bool IsPlaying(string name)
    {
        AudioSource source;
        return m_Sources.TryGetValue(name, out source) && source.isPlaying;
    }

    public void Stop(string name)
    {
        AudioSource source;
        if (m_Sources.TryGetValue(name, out source)) source.Stop();
    }

    private AudioSource NewSource(string name)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = App.MgrResource.Load<AudioClip>(name, ResourceRoot.AudioRoot);
        return source;
    }

    private IEnumerator IE_DestroyWhenDone(AudioSource source)
    {
        while (source.isPlaying) yield return null;
        Destroy(source);
    }
}
