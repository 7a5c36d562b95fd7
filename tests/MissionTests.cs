/*
 * Checks mission play: the steps of mission 1 run in order and save stars, the timer star of
 * mission 2, timer text, stars that can only be added, retreat under water or on an empty tank,
 * pausing, and the timed tutorial. StartMission opens a numbered mission over cleared settings and
 * closes its interstitial, so time runs.
 */
using UnityEngine;
using Xunit;

public class MissionTests {
	static void StartMission (int number) {
		Play.Start("Missions SetLevel " + number, "Missions StartLevel", "ad close");
	}

	[Fact]
	public void MissionRunsItsStepsInOrderThenSavesStars () {
		Play.Start("Missions StartGame", "Missions StartLevel", "ad close");
		Assert.True(Play.Shows("HUD"));
		Assert.True(Play.Shows("Mission1"));
		Assert.False(Play.Shows("Mission2"));
		Assert.True(Play.Shows("Tutorial"));
		Assert.Equal(new Vector3(0, 0, 0), Helicopter.main.transform.position);
		// Fuel starts at 100 to one decimal place and drops once a second has run.
		Assert.Equal(100, Helicopter.main.GetFuel(), 1);
		Play.Type("wait 1");
		Assert.True(Helicopter.main.GetFuel() < 100);
		Assert.False(Play.Shows("LandingZone"));
		Play.Type("move Helicopter 0 10 40");
		Assert.False(Play.Shows("Checkpoint"));
		// Reaching 0 10 40 hides the checkpoint and shows the landing zone.
		Assert.True(Play.Shows("LandingZone"));
		Play.Type("move Helicopter 20 5 60");
		Assert.True(Play.Shows("LandingZone"));
		// Hovering at height 5 over the zone does not finish the mission; touching down at height
		// 0 saves all three stars and marks Task2.
		Play.Type("move Helicopter 20 0 60");
		Assert.True(Play.Star(1, 1) && Play.Star(1, 2) && Play.Star(1, 3));
		Assert.Equal("(+) Beat the time limit", Play.Text("Task2"));
	}

	[Fact]
	public void TimerStarIsLostPastTheLimitAndKeptWithinIt () {
		StartMission(2);
		// Waiting 31 seconds before flying the route costs star 2 but keeps star 1.
		Play.Type("wait 31", "move Helicopter -30 15 50", "move Helicopter 0 0 80");
		Assert.True(Play.Star(2, 1));
		Assert.False(Play.Star(2, 2));
		Play.Type("Missions ReplayLevel", "ad close", "wait 15");
		// A 15-second wait is not yet critical time, and the same route then earns star 2.
		Assert.False(Missions.main.IsCriticalTime());
		Play.Type("move Helicopter -30 15 50", "move Helicopter 0 0 80");
		Assert.True(Play.Star(2, 2));
	}

	[Fact]
	public void TimerText () {
		Play.Start();
		Assert.Equal("-", Missions.main.GetTimer());
		Missions.main.SetTimer(75.4f);
		// 75.4 seconds is 1 minute 15, and the fraction is dropped.
		Assert.Equal("01:15", Missions.main.GetTimer());
		Assert.False(Missions.main.IsCriticalTime());
		Missions.main.SetTimer(0);
		Assert.Equal("-", Missions.main.GetTimer());
		Missions.main.SetTimer(0.5f);
		Assert.True(Missions.main.IsCriticalTime());
		Play.Type("wait 1");
		// Counting down from 0.5 to zero shows 00:00, not the dash that SetTimer(0) gave.
		Assert.Equal("00:00", Missions.main.GetTimer());
	}

	[Fact]
	public void StarsAreOnlyEverAdded () {
		Play.Start("Missions SetLevel 4");
		Missions.main.SetStars(true, false, false);
		// A false flag leaves an earlier true one saved, so star 1 survives this call.
		Missions.main.SetStars(false, false, true);
		Assert.True(Play.Star(4, 1));
		Assert.False(Play.Star(4, 2));
		Assert.True(Play.Star(4, 3));
	}

	[Fact]
	public void UnderWaterBringsRetreatAndRetreatKeepsStars () {
		Play.Fresh();
		PlayerPrefs.SetInt("Mission 1 3", 1);
		Play.Load();
		// Held at height -2, the helicopter shows no retreat after 0.8 seconds, but shows it after
		// 1.3.
		Play.Type("Missions SetLevel 1", "Missions StartLevel", "ad close", "move Helicopter 0 -2 0", "wait 0.8");
		Assert.False(Play.Shows("Retreat"));
		Play.Type("wait 0.5");
		Assert.True(Play.Shows("Retreat"));
		Assert.False(Play.Shows("Marker(Clone)"));
		Play.Type("move Helicopter 0 2 0", "wait 0.1");
		// Rising clears the retreat within 0.1 seconds.
		Assert.False(Play.Shows("Retreat"));
		Play.Type("Missions LevelFailed");
		Assert.False(Play.Star(1, 1));
		// Failing saves no new star, and the star 3 saved before the run is kept.
		Assert.True(Play.Star(1, 3));
	}

	[Fact]
	public void EmptyTankFailsUnlessFinishingAndStopsRefuelling () {
		StartMission(1);
		Play.Type("move Helicopter -20 0 0");
		Helicopter.main.SetFuel(50);
		Play.Type("wait 1");
		// At -20 0 0 fuel rises, from 50 to above 55 in one second.
		Assert.True(Helicopter.main.GetFuel() > 55);
		Helicopter.main.SetFuel(0);
		Play.Type("wait 1.5");
		Assert.True(Play.Shows("Retreat"));
		// An empty tank there brings the retreat, and fuel stays at 0 rather than filling again.
		Assert.Equal(0, Helicopter.main.GetFuel());
		Play.Type("Missions ReplayLevel", "ad close", "move Helicopter 0 10 40");
		Helicopter.main.SetFuel(0);
		Play.Type("wait 1.5");
		// Past the 0 10 40 checkpoint, the same empty tank brings no retreat.
		Assert.False(Play.Shows("Retreat"));
	}

	[Fact]
	public void PauseStopsTimeHidesControlsAndTellsTheTutorial () {
		StartMission(1);
		Play.Type("wait 1");
		Assert.True(Play.Shows("Stage"));
		Play.Type("PauseButton OnClick");
		Assert.Equal(0, Time.timeScale);
		Assert.False(Play.Shows("Stick"));
		Assert.True(Play.Shows("PauseRetreat"));
		// Pausing stops time, swaps the stick for the pause retreat button, and hides the tutorial
		// stage.
		Assert.False(Play.Shows("Stage"));
		Play.Type("PauseButton OnClick");
		Assert.True(Play.Shows("Stick"));
		Assert.True(Play.Shows("Stage"));
		Play.Type("move Helicopter 0 -2 0", "wait 1.5", "PauseButton OnClick");
		Assert.True(Play.Shows("Retreat"));
		// When a retreat is already showing, pausing does not show the pause retreat.
		Assert.False(Play.Shows("PauseRetreat"));
	}

	[Fact]
	public void TutorialShowsOnMissionOneInStagesOfSixSeconds () {
		StartMission(1);
		Play.Type("wait 1");
		Assert.Equal("Raise the power to lift off", Play.Text("Stage"));
		Play.Type("wait 6");
		Assert.Equal("Fly to the marker", Play.Text("Stage"));
		Play.Type("wait 6");
		// Each stage text follows the one before it after six more seconds.
		Assert.Equal("Land on the zone", Play.Text("Stage"));
		StartMission(2);
		// Mission 2 shows no tutorial.
		Assert.False(Play.Shows("Tutorial"));
	}
}
