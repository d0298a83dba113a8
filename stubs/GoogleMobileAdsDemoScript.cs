// Stand-in for the ad plug-in's interstitial script on the "Admob" object. No network: a request
// makes one interstitial ready; a show logs it and uses it up.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	bool ready;

	public void RequestInterstitial()
	{
		ready = true;
		Debug.Log("interstitial requested");
	}

	public void ShowInterstitial()
	{
		Debug.Log(ready ? "interstitial shown" : "interstitial not ready");
		ready = false;
	}
}
