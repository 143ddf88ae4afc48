using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cross-promotion list as the ad service sends it, read by AdView. Type 0 picks the app list
/// of the store build (AppleList, GoogleList or AmazonList); any other type uses AdView.RandomList.
/// </summary>
public class AdMessage {
	public Color BGColor;
	public int Type;
	public List<int> AppleList;
	public List<int> GoogleList;
	public List<int> AmazonList;
	public List<AdItemMessage> ADItemMessages;
}
