using System.Collections;
using UnityEngine;

/// <summary>
/// On the ad item prefab: one entry of the cross-promotion list. It loads the app's big image for the
/// language the list is laid out in from the ad server and shows it once it has arrived.
/// </summary>
public class AdItem : MonoBehaviour {
	public UITexture _Texture;

	public void Init(AdItemMessage message)
	{
		string language = Application.systemLanguage == SystemLanguage.ChineseSimplified ? "_cn.png" : "_en.png";
		StartCoroutine(IE_LoadTexture(AdView.AdUrlRoot + message.AppID + language));
	}

	IEnumerator IE_LoadTexture(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		_Texture.mainTexture = www.texture;
	}
}
