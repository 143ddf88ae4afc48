using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One per level, shared by its InitGem spots: the prop indexes already placed, so that each prop
/// is placed at most once.
/// </summary>
public class SaveRandomInitGem : MonoBehaviour {
	public List<int> randomValue = new List<int>();
}
