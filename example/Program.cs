// The start program. It does the engine's part and no more: it builds the game's scene, runs frames
// and takes typed lines from standard input, and after each line prints what shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program {
	static Transform uiRoot;

	public static void Main () {
		Build();
		Engine.Frame();
		Show();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null) {
			Type(line);
			Show();
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Loads the scene: it is built under an inactive root with every field set, then the root is
	/// turned on. The art is blank and the ad and analytics ids are placeholders.
	/// </summary>
	public static void Build () {
		Engine.NewScene();
		MG.MoreGamers.clickURL = "http://localhost:8080/banner";
		Transform scene = Make("Scene", null);
		scene.gameObject.SetActive(false);
		// Missions wakes first: its Awake turns every mission off before any of them wakes.
		Missions missions = Add<Missions>("Missions", scene);
		Analytics analytics = Add<Analytics>("Analytics", scene);
		analytics.admobID = "placeholder-ad-unit";
		analytics.moreGamesURL = "http://localhost:8080/more-games";
		Add<AdmobAdListener>("AdListener", scene);

		uiRoot = Add<UIRoot>("UIRoot", scene).transform;
		missions.titleScreenUI = Make("TitleScreen", uiRoot);
		missions.IASImageTitle = Add<UITexture>("Banner", missions.titleScreenUI).gameObject;
		missions.mainMenuUI = Make("MainMenu", uiRoot, false);
		missions.IASImageLevelSelect = Add<UITexture>("Banner", missions.mainMenuUI).gameObject;
		missions.preSesPage = Page("Briefing", false);
		missions.postSesPage = Page("Results", true);
		missions.IASImageLevelFinished = Add<UITexture>("Banner", missions.postSesPage).gameObject;

		missions.hudUI = Make("HUD", uiRoot, false);
		PauseButton pause = Add<PauseButton>("PauseButton", missions.hudUI);
		pause.powerBtn = Make("PowerButton", missions.hudUI);
		pause.stick = Make("Stick", missions.hudUI);
		pause.sideBtns = Make("SideButtons", missions.hudUI);
		pause.rotorSlider = Make("RotorSlider", missions.hudUI);
		pause.topBar = Make("TopBar", missions.hudUI);
		pause.cameraBtn = Make("CameraButton", missions.hudUI);
		pause.retreat = Make("PauseRetreat", missions.hudUI, false);
		missions.IASImagePause = Add<UITexture>("Banner", pause.retreat).gameObject;
		missions.retreat = Make("Retreat", missions.hudUI, false);

		// The marker's label sits on the marker itself: the template hides itself when first
		// enabled, and each copy made for a target turns on with its target set.
		missions.targetLockUI = Make("TargetLocks", uiRoot, false);
		TargetLock marker = Add<TargetLock>("Marker", missions.targetLockUI);
		marker.label = marker.gameObject.AddComponent<UILabel>();
		marker.lockS = Add<UISprite>("Lock", marker.transform);
		marker.infoPosition = 0.5f;

		missions.tutorial = Make("Tutorial", uiRoot, false);
		Tutorial tutorial = missions.tutorial.gameObject.AddComponent<Tutorial>();
		pause.tutorial = missions.tutorial.gameObject;
		tutorial.MetroTutorial = Make("MetroTutorial", missions.tutorial);
		tutorial.MobileTutorial = Make("MobileTutorial", missions.tutorial);
		foreach (string stage in new[] { "Raise the power to lift off", "Fly to the marker", "Land on the zone" })
			Add<UILabel>("Stage", tutorial.MobileTutorial).text = stage;

		missions.soundButtons = Make("SoundButtons", uiRoot);
		missions.soundOnButton = Make("SoundOn", missions.soundButtons);
		missions.soundOffButton = Make("SoundOff", missions.soundButtons);
		missions.mainMenuCamera = Make("MenuCamera", scene);

		missions.sesObjects = Make("Session", scene);
		Helicopter helicopter = Add<Helicopter>("Helicopter", missions.sesObjects);
		helicopter.rotor = Add<Rotor>("Rotor", helicopter.transform);
		helicopter.rotor.gameObject.AddComponent<Renderer>().sharedMaterial = new Material();
		helicopter.rotor.fastRen = Add<Renderer>("FastRotor", helicopter.rotor.transform);
		helicopter.rotor.fastRen.sharedMaterial = new Material();
		Add<Shadow>("Shadow", helicopter.transform).gameObject.AddComponent<Renderer>().sharedMaterial = new Material();
		Add<FuelStation>("FuelStation", missions.sesObjects).transform.position = new Vector3(-20, 0, 0);
		Add<Enviroment>("Environment", missions.sesObjects);
		CameraOperator cameraOperator = Add<CameraOperator>("CameraOperator", missions.sesObjects);
		cameraOperator.currentCamera = Add<Camera>("Camera", cameraOperator.transform);
		cameraOperator.currentCamera.transform.position = new Vector3(0, 10, -40);

		missions.misObjects = Make("MissionObjects", scene);
		Mission(missions.misObjects, 1, 0, 1, new Vector3(0, 10, 40), new Vector3(20, 0, 60));
		Mission(missions.misObjects, 2, 30, 0.5f, new Vector3(-30, 15, 50), new Vector3(0, 0, 80));
		Mission(missions.misObjects, 999, 0, 1, new Vector3(0, 20, 100), new Vector3(40, 0, 0));
		scene.gameObject.SetActive(true);
	}

	// A briefing or results page: three objectives, with their heading, message and next button.
	static Transform Page (string name, bool postScreen) {
		Transform page = Make(name, uiRoot, false);
		UILabel heading = Add<UILabel>("Heading", page);
		UILabel message = Add<UILabel>("Message", page);
		Transform next = Make("NextButton", page);
		string[] objectives = { "Complete the mission", "Beat the time limit", "Take no damage" };
		for (int i = 1; i <= 3; i++) {
			TargetLabel task = Add<TargetLabel>("Task" + i, page);
			task.gameObject.AddComponent<UILabel>();
			task.discription = objectives[i - 1];
			task.taskID = i;
			task.postScreen = postScreen;
			task.statusLabel = heading;
			task.infoLabel = message;
			task.nextLevelButton = next;
		}
		return page;
	}

	// A mission: where the helicopter starts and with how much of a tank, a checkpoint to fly
	// through and a zone to land on.
	static void Mission (Transform parent, int number, float timeLimit, float fuel, Vector3 checkpoint, Vector3 landing) {
		Mission mission = Add<Mission>("Mission" + number, parent);
		mission.timeLimit = timeLimit;
		PlayerState start = Add<PlayerState>("Start", mission.transform);
		start.fuel = fuel;
		start.engine = true;
		start.powerBar = 0.5f;
		Add<Checkpoint>("Checkpoint", mission.transform).transform.position = checkpoint;
		Add<LandingZone>("LandingZone", mission.transform).transform.position = landing;
	}

	static Transform Make (string name, Transform parent, bool active = true) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.SetActive(active);
		return g.transform;
	}

	static T Add<T> (string name, Transform parent) where T : Component, new() {
		return Make(name, parent).gameObject.AddComponent<T>();
	}

	// Carries out one typed line (see the README), then runs a frame.
	public static void Type (string line) {
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try {
			if (w.Length == 0) {
			} else if (w[0] == "Back") {
				Input.Press("Back");
			} else if (w[0] == "wait") {
				for (int frames = (int)Math.Round(Number(w[1]) / Engine.step); frames > 0; frames--)
					Engine.Frame();
			} else if (w[0] == "move") {
				GameObject.Find(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
			} else if (line.Trim() == "ad close") {
				AdmobAd.Instance().Close();
			} else if (line.Trim() == "ad click") {
				AdmobAd.Instance().Click();
			} else if (GameObject.Find(w[0]) == null) {
				Console.WriteLine("no active object " + w[0]);
			} else if (w.Length > 2) {
				GameObject.Find(w[0]).SendMessage(w[1], Number(w[2]));
			} else {
				GameObject.Find(w[0]).SendMessage(w[1]);
			}
		} catch (Exception) {
			Console.WriteLine("cannot read: " + line);
		}
		Engine.Frame();
	}

	static float Number (string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// The active screens with their active parts, then the text of every label that shows.
	static void Show () {
		List<string> screens = new List<string>();
		for (int i = 0; i < uiRoot.childCount; i++) {
			Transform screen = uiRoot.GetChild(i);
			if (!screen.gameObject.activeSelf)
				continue;
			List<string> parts = new List<string>();
			for (int j = 0; j < screen.childCount; j++)
				if (screen.GetChild(j).gameObject.activeSelf)
					parts.Add(screen.GetChild(j).name);
			screens.Add(screen.name + " [" + string.Join(", ", parts) + "]");
		}
		Console.WriteLine("screens: " + string.Join(", ", screens));
		foreach (UILabel label in uiRoot.gameObject.GetComponentsInChildren<UILabel>())
			Console.WriteLine("  " + label.name + ": " + label.text + (label.GetComponent<TargetLock>() ? " at " + label.transform.localPosition : ""));
		if (!Missions.main.hudUI.gameObject.activeSelf)
			return;
		Renderer fast = Helicopter.main.rotor.fastRen;
		Renderer shadow = Helicopter.main.transform.GetChild(1).GetComponent<Renderer>();
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  timer {0}, fuel {1:0.0}, time scale {2}, rotor {3} offset {4}, shadow alpha {5:0.##}",
			Missions.main.GetTimer(), Helicopter.main.GetFuel(), Time.timeScale, fast.enabled ? "fast" : "plain", fast.sharedMaterial.GetTextureOffset("_MainTex").x, shadow.material.GetColor("_Color").a));
	}
}
