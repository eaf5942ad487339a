// A plain stand-in for the interstitial ad object: the ad service is not rebuilt, a show is
// counted and logged.
using UnityEngine;

public class Interstitial : MonoBehaviour {
	public int shows;

	void ShowInterstitial() {
		shows++;
		Debug.Log("interstitial shown (" + shows + ")");
	}
}
