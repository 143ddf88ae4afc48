// Stands in for NGUI's NGUITools: AddChild only.
using UnityEngine;

public static class NGUITools
{
	// Instantiates prefab under parent at local position zero, no rotation, scale one.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return go;
	}
}
