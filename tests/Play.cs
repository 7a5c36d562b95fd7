using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the start program does: the scene it builds, then typed lines.
static class Play {
	public static StringWriter output;

	// A new run of the program: earlier callbacks are let through, then saved settings are cleared.
	public static void Fresh () {
		Engine.Frame();
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Application.quit = false;
	}

	public static void Load () {
		output = new StringWriter();
		Console.SetOut(output);
		Program.Build();
		Engine.Frame();
	}

	public static void Start (params string[] lines) {
		Fresh();
		Load();
		Type(lines);
	}

	public static void Type (params string[] lines) {
		foreach (string line in lines)
			Program.Type(line);
	}

	public static bool Shows (string name) {
		return GameObject.Find(name) != null;
	}

	public static string Text (string name) {
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	public static bool Star (int mission, int star) {
		return PlayerPrefs.GetInt("Mission " + mission + " " + star) == 1;
	}

	public static int Count (string text) {
		return output.ToString().Split(text).Length - 1;
	}
}
