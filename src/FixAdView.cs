/*
 * Fits the panel to the screen aspect at 1024 units wide: a 640x960 screen gives a height of 1536,
 * and minus the 60 title height, 1476.
 */
using UnityEngine;

public class FixAdView : MonoBehaviour {

    public float m_TitleHeight = 60;
    void Start()
    {
        UIPanel mainUIPanel = GetComponent<UIPanel>();
        float nowHeight = 1024f * Screen.height / Screen.width;
        mainUIPanel.SetRect(0, -0.5f * nowHeight - 0.5f * m_TitleHeight, 2000, nowHeight - m_TitleHeight);
    }
}
