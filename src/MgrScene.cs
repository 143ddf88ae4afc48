using UnityEngine;

/// <summary>
/// Base of each scene's manager; it makes itself App.MgrScene when the scene wakes.
/// </summary>
public class MgrScene : MonoBehaviour {

    void Awake()
    {
        App.MgrScene = this;
    }

    /// <summary>
    /// Stops the scene's touch input while a view is open over it: NGUI's UICamera on the main
    /// camera sends the scene's objects no touches while it is disabled.
    /// </summary>
    public void Lock()
    {
        Camera.main.GetComponent<UICamera>().enabled = false;
    }

    public void Unlock()
    {
        Camera.main.GetComponent<UICamera>().enabled = true;
    }
}
