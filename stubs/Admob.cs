// Stand-in for the AdMob ad plug-in: no network and no real ads. It keeps one interstitial at a
// time and answers on the next frame, as the device does; the start program closes or clicks a
// shown interstitial as its user would.
using System;
using UnityEngine;

public class AdmobAd {
	static AdmobAd instance;
	string adUnit;
	bool ready, showing;

	public static AdmobAd Instance () {
		if (instance == null)
			instance = new AdmobAd();
		return instance;
	}

	public void Init (string adUnitId) {
		adUnit = adUnitId;
	}

	public void LoadInterstitialAd (bool hidden) {
		if (adUnit == null) {
			Engine.Later(() => AdmobAdAgent.OnFailedToReceiveAdInterstitial?.Invoke("Init was not called"));
			return;
		}
		ready = true;
		Engine.Later(() => AdmobAdAgent.OnReceiveAdInterstitial?.Invoke());
	}

	public void ShowInterstitialAd () {
		if (!ready)
			return;
		ready = false;
		showing = true;
		Engine.Later(() => AdmobAdAgent.OnPresentScreenInterstitial?.Invoke());
	}

	public void Close () {
		if (!showing)
			return;
		showing = false;
		Engine.Later(() => AdmobAdAgent.OnDismissScreenInterstitial?.Invoke());
	}

	public void Click () {
		if (showing)
			Engine.Later(() => AdmobAdAgent.OnLeaveApplicationInterstitial?.Invoke());
	}
}

public static class AdmobAdAgent {
	public static Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication, OnAdShown, OnAdHidden;
	public static Action OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial, OnLeaveApplicationInterstitial;
	public static Action<string> OnFailedToReceiveAd, OnFailedToReceiveAdInterstitial;

	// The first listener is kept and survives scene loads; a later one is destroyed.
	public static void RetainGameObject (ref bool found, GameObject listener) {
		if (found) {
			UnityEngine.Object.Destroy(listener);
			return;
		}
		found = true;
		listener.transform.parent = null;
		UnityEngine.Object.DontDestroyOnLoad(listener);
	}
}
