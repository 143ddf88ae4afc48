/*
 * On press down it shakes the truck, plays its sound, loads the Assembly scene and disables the
 * collider so later presses do nothing.
 */
using UnityEngine;

public class HomePage_NextLevel : MonoBehaviour
{
    void OnPress(bool down)
    {
        if (down == true)
        {
            App.MgrTool.TweenShake(gameObject, 0);
            App.MgrAudio.Play("index_truck_press", false, 1, 1);
            App.MgrLevel.Load("Assembly", 1f, LoadType.LoadingCacheStreamFadeAsync);
            transform.GetComponent<CircleCollider2D>().enabled = false;
        }
    }
}
