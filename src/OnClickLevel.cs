/*
 * Starts a level when its hill is pressed. It plays a hit and a creature voice, shrinks the hill,
 * turns off its colliders and loads the named level 0.8 seconds later.
 */
using UnityEngine;
using System.Collections;

public class OnClickLevel : MonoBehaviour {
    public string LevelName;
    public PolygonCollider2D[] LevelPolygonCollider2D;

    void OnPress(bool down)
    {
        if (down)
        {
            App.MgrAudio.Play("hill_hit", false, 1, 1);
            OnPlayDiggerAudio(LevelName); 
            TweenScale.Begin(gameObject, 0.1f, new Vector3(0.9f, 0.9f, 0.9f));
            // Disabling every listed collider means presses on those colliders cannot start
            // another load during the 0.8 second wait.
            for (int i = 0; i < LevelPolygonCollider2D.Length; i++)
            {
                LevelPolygonCollider2D[i].enabled = false;
            }

            StartCoroutine(IE_OnSkipScene());
        }
    }

    IEnumerator IE_OnSkipScene()
    {
        yield return new WaitForSeconds(0.8f);

        App.MgrLevel.Load(LevelName, 0f, LoadType.LoadingCacheStreamFadeInAsync); 
    }

    void OnPlayDiggerAudio(string levelName)
    {
        // Only these four level names have a voice; any other name plays nothing.
        switch(levelName)
        {
            case "Experience_Green":
                App.MgrAudio.Play("rhamphorhynchus_voice", false, 1, 1);
                break;

            case "Experience_Violet":
                App.MgrAudio.Play("lambeosaurus_voice", false, 1, 1);
                break;

            case "Experience_Blue":
                App.MgrAudio.Play("therizinosaurus_voice", false, 1, 1);
                break;

            case "Experience_Gem":
                App.MgrAudio.Play("tyrannosaurus_voice", false, 1, 1);
                break;
        }
    }

}
