/*
 * Reports whether Unity Ads has an ad ready for a placement.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

	public bool IsAdReady(string placementId) {
		return Advertisement.IsReady (placementId);
	}
}
