/*
 * Logs every ad event raised by AdmobAdAgent while debug is on, and ties interstitial ads to game
 * time and analytics. Handlers are attached to the agent's static events in OnEnable and removed
 * in OnDisable. Showing an interstitial freezes the game by setting Time.timeScale to 0.
 * Dismissing it sends a "Dismissed" hit and sets the scale back to 1. "Shown", "Dismissed" and
 * "Clicked" hits go to Analytics.gua.
 */
using UnityEngine;

public class AdmobAdListener : MonoBehaviour
{
	// Debug display on/off
	public bool debug = true;
	
	/// <summary>
	/// This will be used to prevent another duplicate listener in Unity iPhone
	/// </summary>
	private static bool _instanceFound = false;
	
	/// <summary>
	/// The static flag is passed by reference together with this game object, so its value is
	/// shared by every listener instance. AdmobAd.Instance() is called only for its effect; its
	/// result is discarded.
	/// </summary>
	void Awake()
	{
		// This is for Unity iOS to have this listener and not duplicate when returning to Unity
		AdmobAdAgent.RetainGameObject(ref _instanceFound, gameObject);
		
		// This is initialization
		AdmobAd.Instance();
	}

	void OnEnable()
	{
		// These are static events, so each += needs the matching -= in OnDisable. Otherwise a
		// disabled or destroyed listener would stay subscribed, and enabling it again would
		// subscribe it a second time.
		AdmobAdAgent.OnReceiveAd += OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen += OnPresentScreen;
		AdmobAdAgent.OnDismissScreen += OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;
		AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown += OnAdShown;
		AdmobAdAgent.OnAdHidden += OnAdHidden;
	}

	void OnDisable()
	{
		AdmobAdAgent.OnReceiveAd -= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen -= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen -= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication -= OnLeaveApplication;
		AdmobAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown -= OnAdShown;
		AdmobAdAgent.OnAdHidden -= OnAdHidden;
	}

	void OnReceiveAd()
	{
		if (debug) Debug.Log(GetType() + " - OnReceiveAd() Fired.");
	}

	void OnFailedToReceiveAd(string err)
	{
		if (debug) Debug.Log(GetType() + " - OnFailedToReceiveAd() Fired. Error: " + err);
	}

	void OnPresentScreen()
	{
		if (debug) Debug.Log(GetType() + " - OnPresentScreen() Fired.");
	}

	void OnDismissScreen()
	{
		if (debug) Debug.Log(GetType() + " - OnDismissScreen() Fired.");
	}

	void OnLeaveApplication()
	{
		if (debug) Debug.Log(GetType() + " - OnLeaveApplication() Fired.");
	}

	void OnReceiveAdInterstitial()
	{
		if (debug) Debug.Log(GetType() + " - OnReceiveAdInterstitial() Fired.");
	}

	void OnFailedToReceiveAdInterstitial(string err)
	{
		if (debug) Debug.Log(GetType() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
	}

	void OnPresentScreenInterstitial()
	{
		if (debug) Debug.Log(GetType() + " - OnPresentScreenInterstitial() Fired.");
        // Game time stays frozen until OnDismissScreenInterstitial sets it back to 1.
        // Missions.LevelFailed and PauseButton.OnEnable also set it to 1.
        Time.timeScale = 0f;
        Analytics.gua.sendEventHit("InterstitialAd", "Shown", null);
	}

	void OnDismissScreenInterstitial()
	{
		if (debug) Debug.Log(GetType() + " - OnDismissScreenInterstitial() Fired.");
		Analytics.gua.sendEventHit("InterstitialAd", "Dismissed", null);
		Time.timeScale = 1f;
	}

	void OnLeaveApplicationInterstitial()
	{
		if (debug) Debug.Log(GetType() + " - OnLeaveApplicationInterstitial() Fired.");
		// Leaving the app from an interstitial counts as a click. Time.timeScale is not touched
		// here, so it stays 0 until the dismiss handler runs.
		Analytics.gua.sendEventHit("InterstitialAd", "Clicked", null);
	}

	void OnAdShown()
	{
		if (debug) Debug.Log(GetType() + " - OnAdShown() Fired.");
	}

	void OnAdHidden()
	{
		if (debug) Debug.Log(GetType() + " - OnAdHidden() Fired.");
	}
}
