using UnityEngine;
using System.Collections;

/// <summary>
/// On the gem that an opened ore grows. Tapping it collects it: the gem counts for the burst at
/// the finish (GemsAnimation.gemCount), the driver cheers, and the gem flies to the car's
/// G_GemsCollectionPos; there the ore hides it and gives the car back (GemsOreEvent.ChangeState).
/// </summary>
public class OnClickGemsEvent : MonoBehaviour {
	void OnClick()
	{
		DiggerMove digger = GameObject.Find("Car").GetComponent<DiggerMove>();
		// The collider goes off at once, so a gem already collected cannot be tapped and counted
		// again.
		GetComponent<Collider2D>().enabled = false;
		GemsAnimation.gemCount++;
		digger._state = DiggerMove.PlayerStates.Happy;
		TweenPosition.Begin(gameObject, 1, digger.G_GemsCollectionPos.transform.position, true);
		StartCoroutine(IE_Collected());
	}

	IEnumerator IE_Collected()
	{
		yield return new WaitForSeconds(1);
		GetComponentInParent<GemsOreEvent>().ChangeState();
	}
}
