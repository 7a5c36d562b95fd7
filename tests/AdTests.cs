/*
 * Drives the game through Play with typed lines and counts what it prints, to check the
 * advertising paths: an interstitial at mission start that holds game time until it is closed, ad
 * clicks that open the more-games address until a banner has been received, and the analytics
 * screen sent when a mission starts.
 */
using UnityEngine;
using Xunit;

public class AdTests {
	[Fact]
	public void InterstitialAtMissionStartFreezesTimeUntilClosed () {
		Play.Start();
		// Starting the game and then a mission asks for one interstitial, which is received and
		// reported as shown.
		Play.Start("Missions StartGame", "Missions StartLevel");
		Assert.Equal(1, Play.Count("OnReceiveAdInterstitial"));
		Assert.Equal(1, Play.Count("[analytics] event InterstitialAd / Shown"));
		Assert.Equal(0, Time.timeScale);
		float time = Time.time;
		// With the time scale at zero, a second of waiting leaves Time.time unchanged, and
		// clicking the ad does not resume time.
		Play.Type("wait 1", "ad click");
		Assert.Equal(time, Time.time);
		Assert.Equal(1, Play.Count("[analytics] event InterstitialAd / Clicked"));
		Play.Type("ad close");
		Assert.Equal(1, Play.Count("[analytics] event InterstitialAd / Dismissed"));
		Assert.Equal(1, Time.timeScale);
		Play.Type("Missions LevelFailed");
		// Count reads all output since Load, so 2 means failing the level asked for a second
		// interstitial.
		Assert.Equal(2, Play.Count("OnReceiveAdInterstitial"));
	}

	[Fact]
	public void AdClicksOpenMoreGamesUntilABannerArrives () {
		Play.Start();
		Assert.Null(Missions.main.IASImageTitle.GetComponent<UITexture>().mainTexture);
		// Before any banner exists, a title-screen ad click opens the more-games address.
		Play.Type("Missions IASTitleScreen");
		Assert.Equal(1, Play.Count("[analytics] event Internal Advertisements / AdClicked / default - Title Screen"));
		Assert.Equal(1, Play.Count("[browser] http://localhost:8080/more-games"));
		Texture2D image = Missions.main.IASImageTitle.GetComponent<UITexture>().mainTexture;
		Assert.NotNull(image);
		// All four placements share one texture object.
		foreach (GameObject placement in new[] { Missions.main.IASImageLevelSelect, Missions.main.IASImagePause, Missions.main.IASImageLevelFinished })
			Assert.Same(image, placement.GetComponent<UITexture>().mainTexture);
		Play.Type("Missions IASPause");
		// Once a banner is held, an ad click opens its click address instead.
		Assert.Equal(1, Play.Count("[browser] http://localhost:8080/banner"));
		Play.Type("Missions MoreGamesLevelFinished");
		Assert.Equal(1, Play.Count("[analytics] event More Games / ButtonClicked / Level Finished"));
		Assert.Equal(2, Play.Count("[browser] http://localhost:8080/more-games"));
	}

	[Fact]
	public void MissionStartSendsItsScreen () {
		Play.Start("Missions SetLevel 2", "Missions StartLevel");
		Assert.Equal(1, Play.Count("[analytics] screen Level 2"));
	}
}
