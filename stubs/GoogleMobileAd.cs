// Stand-in for the GoogleMobileAd plug-in, the ad service: no ad is fetched or shown. Each call prints what it
// would do; an interstitial is shown only once it is loaded, and showing uses it up.
using UnityEngine;

public static class GoogleMobileAd {
	static bool loaded;

	public static void Init() {
		Engine.show("ad: init");
	}

	public static void LoadInterstitialAd() {
		loaded = true;
		Engine.show("ad: interstitial loaded");
	}

	public static void ShowInterstitialAd() {
		Engine.show(loaded ? "ad: interstitial shown" : "ad: no interstitial ready");
		loaded = false;
	}
}
