/*
 * Forwards Unity's OnBecameVisible and OnBecameInvisible callbacks, which come from a renderer on
 * this object, to Action fields. Get finds the single listener or adds it.
 */
using UnityEngine;

[AddComponentMenu("Norvalia/VisibleEvent")]
public class VisibleEvent : MonoBehaviour {

    public System.Action Event_BecameVisible;
    public System.Action Event_BecameInvisible;

    static public VisibleEvent Get(GameObject go)
    {
        VisibleEvent listener = go.GetComponent<VisibleEvent>();
        if (listener == null) listener = go.AddComponent<VisibleEvent>();
        return listener;
    }

    void OnBecameVisible()
    {
        if (Event_BecameVisible != null) Event_BecameVisible();
    }

    void OnBecameInvisible()
    {
        if (Event_BecameInvisible != null) Event_BecameInvisible();
    }
}
