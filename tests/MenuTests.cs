/*
 * Walks the menus by typing Missions commands and finding shown objects by name. It covers the
 * title screen and saved sound at start, the first-play briefing, the Back key climbing one screen
 * per press until the program quits, briefing texts and the Next button, replay, next mission and
 * free flight, and the saved sound toggle.
 */
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void StartShowsTitleAndRestoresMutedSound () {
		Play.Fresh();
		// The setting goes in between Fresh and Load, because Start would clear it before the
		// scene reads it.
		PlayerPrefs.SetFloat("Sound", 0);
		Play.Load();
		Assert.True(Play.Shows("TitleScreen"));
		Assert.Equal(0, AudioListener.volume);
		// With sound muted, the button offered is the one that turns it back on.
		Assert.True(Play.Shows("SoundOn"));
		Assert.False(Play.Shows("SoundOff"));
	}

	[Fact]
	public void FirstPlayGoesToBriefingLaterPlaysToMenu () {
		Play.Start("Missions StartGame");
		Assert.True(Play.Shows("Briefing"));
		Assert.Equal(1, Missions.main.GetMission());
		// The second StartGame in the same run goes to the main menu instead of the briefing.
		Play.Type("Missions BacktoTitle", "Missions StartGame");
		Assert.True(Play.Shows("MainMenu"));
	}

	[Fact]
	public void BackClimbsOneLevel () {
		// Closing the start-of-mission ad lets the following Back reach the mission, which pauses
		// it.
		Play.Start("Missions SetLevel 1", "Missions StartLevel", "ad close", "Back");
		Assert.True(PauseButton.Instance.paused);
		Play.Type("Back", "Missions LevelFailed", "Back");
		Assert.True(Play.Shows("MainMenu"));
		Play.Type("Missions SetLevel 2", "Back");
		Assert.True(Play.Shows("MainMenu"));
		Play.Type("Back");
		Assert.True(Play.Shows("TitleScreen"));
		Assert.False(Application.quit);
		// Back on the title screen is the only press here that quits.
		Play.Type("Back");
		Assert.True(Application.quit);
	}

	[Fact]
	public void BriefingMarksEarnedObjectivesAndOffersNextMission () {
		Play.Fresh();
		// Keys follow "Mission {number} {star}", as Play.Star reads them.
		PlayerPrefs.SetInt("Mission 2 1", 1);
		PlayerPrefs.SetInt("Mission 20 1", 1);
		Play.Load();
		Play.Type("Missions SetLevel 2");
		Assert.Equal("(+) Complete the mission", Play.Text("Task1"));
		Assert.Equal("Beat the time limit", Play.Text("Task2"));
		Assert.Equal("Try for 3 stars!", Play.Text("Message"));
		Assert.True(Play.Shows("NextButton"));
		Play.Type("Missions ShowMainMenu", "Missions SetLevel 20");
		// Mission 20, saved with the same star, offers no Next button.
		Assert.False(Play.Shows("NextButton"));
	}

	[Fact]
	public void MessageTellsHowManyObjectivesWereMissed () {
		Play.Start("Missions SetLevel 3");
		Assert.Equal("Objectives", Play.Text("Heading"));
		Assert.Equal("Play to set a score!", Play.Text("Message"));
		Assert.False(Play.Shows("NextButton"));
		Play.Type("Missions StartLevel", "Missions LevelFailed");
		// After the failed run, no star is saved for mission 3, which gives this message.
		Assert.Equal("You failed every objective!", Play.Text("Message"));
		Missions.main.SetStars(true, true, true);
		Play.Type("Missions ShowMainMenu", "Missions SetLevel 3");
		// The message is chosen by stars earned: none saved yet, none earned, or all three.
		Assert.Equal("Congratulations! Every objective completed!", Play.Text("Message"));
	}

	[Fact]
	public void ReplayNextMissionAndFreeFlight () {
		Play.Start("Missions SetLevel 1", "Missions StartLevel", "Missions LevelFailed", "Missions ReplayLevel");
		Assert.True(Play.Shows("Mission1"));
		Play.Type("Missions LevelFailed", "Missions NextLevel");
		Assert.True(Play.Shows("Briefing"));
		Assert.Equal(2, Missions.main.GetMission());
		Play.Type("Missions ShowMainMenu", "Missions FreeFlightMode", "ad close");
		Assert.True(Play.Shows("Mission999"));
		// Free flight hides the sound buttons.
		Assert.False(Play.Shows("SoundButtons"));
		Play.Type("move Helicopter 0 20 100", "move Helicopter 40 0 0");
		Assert.True(Play.Shows("MainMenu"));
		// These two moves end the flight on the main menu and save star 1 of mission 999.
		Assert.True(Play.Star(999, 1));
	}

	[Fact]
	public void ToggleSoundIsSaved () {
		Play.Start("Missions ToggleSound");
		Assert.Equal(0, AudioListener.volume);
		// The muted volume is saved as 0, and toggling again saves 1.
		Assert.Equal(0, PlayerPrefs.GetFloat("Sound"));
		Assert.True(Play.Shows("SoundOn"));
		Assert.False(Play.Shows("SoundOff"));
		Play.Type("Missions ToggleSound");
		Assert.Equal(1, PlayerPrefs.GetFloat("Sound"));
		Assert.True(Play.Shows("SoundOff"));
	}
}
