/*
 * Each frame, turns hint objects on or off according to the static cursorCount, which Start resets
 * to 0 and the part sockets increment as parts are installed. Step 0 shows the first two hints
 * together, and steps 1 to 3 each show one hint.
 */
using UnityEngine;

/// <summary>
/// Shows the hint for the current assembly step; cursorCount runs 0 to 4, and 4 hides every hint.
/// </summary>
public class CursorPosition : MonoBehaviour
{

    /// <summary>
    /// This array needs at least five entries, because the matching steps index slots 0 to 4 every
    /// frame.
    /// </summary>
    public GameObject[] cursorPos;
    public static int cursorCount;

    /// <summary>
    /// These transforms are read by DiggerDemoSelect from the spawned body prefab; this script
    /// never uses them itself.
    /// </summary>
    public Transform T_LeftWheel;
    public Transform T_RightWheel;
    public Transform T_BigArm;
    public Transform T_SmallArm;
    public Transform T_Tool;
    void Start()
    {
        cursorCount = 0;
    }

    void Update()
    {
        // Values outside 0 to 4 match no case, so the hints keep whatever state the last matched
        // step left.
        switch (cursorCount)
        {
            case 0:
                cursorPos[0].SetActive(true);
                cursorPos[1].SetActive(true);
                cursorPos[2].SetActive(false);
                cursorPos[3].SetActive(false);
                cursorPos[4].SetActive(false);
                break;
            case 1:
                cursorPos[0].SetActive(false);
                cursorPos[1].SetActive(false);
                cursorPos[2].SetActive(true);
                cursorPos[3].SetActive(false);
                cursorPos[4].SetActive(false);
                break;
            case 2:
                cursorPos[0].SetActive(false);
                cursorPos[1].SetActive(false);
                cursorPos[2].SetActive(false);
                cursorPos[3].SetActive(true);
                cursorPos[4].SetActive(false);
                break;
            case 3:
                cursorPos[0].SetActive(false);
                cursorPos[1].SetActive(false);
                cursorPos[2].SetActive(false);
                cursorPos[3].SetActive(false);
                cursorPos[4].SetActive(true);
                break;
            case 4:
                cursorPos[0].SetActive(false);
                cursorPos[1].SetActive(false);
                cursorPos[2].SetActive(false);
                cursorPos[3].SetActive(false);
                cursorPos[4].SetActive(false);
                break;

        }
    }
}
