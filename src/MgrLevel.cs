using System.Collections;
using UnityEngine;

/// <summary>
/// Loads levels after a delay, with the fade the LoadType names.
/// </summary>
public class MgrLevel {

    public void Load(string levelName, float delay, LoadType loadType)
    {
        App.MgrTool.StartCoroutine(IE_Load(levelName, delay, loadType));
    }

    private IEnumerator IE_Load(string levelName, float delay, LoadType loadType)
    {
        yield return new WaitForSeconds(delay);
        // The full fade covers the screen before loading; both fading types uncover the new level.
        if (loadType == LoadType.LoadingCacheStreamFadeAsync)
        {
            FadeScene.FadeOut();
            yield return new WaitForSeconds(FadeScene.FadeTime);
        }
        Application.LoadLevel(levelName);
        if (loadType != LoadType.StreamAsync) FadeScene.FadeIn();
    }
}
