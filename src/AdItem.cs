using UnityEngine;

/// <summary>
/// On the ad item prefab: one entry of the cross-promotion list. Its image would come from the ad
/// service, which is not here; the item holds the message it shows.
/// </summary>
public class AdItem : MonoBehaviour {
	[HideInInspector]
	public AdItemMessage _Message;

	public void Init(AdItemMessage message)
	{
		_Message = message;
	}
}
