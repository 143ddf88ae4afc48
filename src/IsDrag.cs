/*
 * Static drag flag and press counter shared by every draggable part.
 */
using UnityEngine;

public class IsDrag : MonoBehaviour {

	public static bool IsDraging = false;
	public static int index = 0;
}
