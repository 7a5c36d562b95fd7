using UnityEngine;

/// <summary>
/// Holds the ad unit id and the more-games address set in the scene, and the analytics client that
/// the other scripts send their hits through.
/// </summary>
public class Analytics : MonoBehaviour {
	public static AnalyticsClient gua = new AnalyticsClient();
	static Analytics main;
	public string admobID;
	public string moreGamesURL;

	void Awake () {
		main = this;
	}

	public static void changeScreen ( string screen ) {
		gua.sendScreenHit(screen);
	}

	public static string AdmobID () {
		return main.admobID;
	}

	public static string MoreGames () {
		return main.moreGamesURL;
	}
}
