/*
 * Runs the game's screen flow and mission lifecycle. It switches the UI roots between title, main
 * menu, pre-session, in-session and post-session states, and tracks the current mission number.
 * When a session starts, only the Mission child whose name matches that number is enabled. Each
 * frame it checks the helicopter for failure, counts down an optional task timer and handles the
 * Back key. Stars and the sound setting are kept in PlayerPrefs, and ad banner images and clicks
 * are routed to textures, analytics and URLs. Other scripts reach it through the static main, and
 * SetLevel selects a mission before StartLevel launches it.
 */
using UnityEngine;
using System.Collections.Generic;
using MG;
using MG.Events;
using MG.Utils;

public class Missions : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it points at the last Missions instance to wake.
	/// </summary>
	public static Missions main;
	public bool lockLevels;
	//screens
	public Transform titleScreenUI;
	public Transform mainMenuUI;
	public Transform targetLockUI;
	public Transform hudUI;
	public Transform sesObjects;
	//sessions
	public Transform misObjects;
	public Transform preSesPage;
	public Transform postSesPage;
	public Transform mainMenuCamera;
	public Transform retreat;
	public Transform tutorial;
	public Transform pauseButtons;
	public Transform soundOnButton;
	public Transform soundOffButton;
	public Transform soundButtons;
	
	/// <summary>
	/// 0 on menus, the chosen level during play, 999 in free flight. Mission objects are found by
	/// the name "Mission" plus this number.
	/// </summary>
	int currentMission;
	bool freeMode = false;
	bool soundMuted;
	float missionFailedTimer;

	public bool IsItFreeMode() {
		return freeMode;
	}

	public int GetMission() {
		return currentMission;
	}

	void Awake() {
		main = this;
		// Keys are GameObject names, so two Mission children with the same name make
		// Dictionary.Add throw. All missions start inactive; StartLevel enables one at a time.
		foreach ( Mission mission in misObjects.gameObject.GetComponentsInChildren<Mission>() ) {
			missions.Add( mission.name, mission );
			mission.gameObject.SetActive( false );
		}
	}

	Dictionary<string,Mission> missions = new Dictionary<string, Mission>();

	// Use this for initialization
	void Start () {
		currentMission = 0;
		ShowTitleScreen();
        /* < Ad Code > */
	    MoreGamers.OnBannerReceived += HandleBannerReceived;
	    MoreGamers.Instance.banner(MG.Enums.BannerSize.SMART_BANNER);
        AdmobAd.Instance().Init(Analytics.AdmobID());
        AdmobAd.Instance().LoadInterstitialAd(true);
        /* </ Ad Code > */
		if (!PlayerPrefs.HasKey("Sound")){
			PlayerPrefs.SetFloat("Sound",1);
		}
		// The setting is stored as 1 or 0, and any value other than exactly 1 counts as muted.
		// When muted, only soundOnButton is left visible; otherwise only soundOffButton.
		soundMuted = (PlayerPrefs.GetFloat("Sound") == 1) ? false : true;
		if (soundMuted) {
			AudioListener.volume = 0;
			soundOffButton.gameObject.SetActive(false);
		}else{
			soundOnButton.gameObject.SetActive(false);
		}

    
	}
    /* < Ad Code > */
    public string adURL = "default";
    public Texture2D adImage;
    /// <summary>
    /// Keeps the click URL and image for the IAS click handlers and for applyTexture.
    /// </summary>
    void HandleBannerReceived(object sender, EventBannerArgs arguments)
    {
        // assign the values  to use them in the other scenes
        adURL = arguments.ClickURL;
        adImage = arguments.Image;
        applyTexture();
    }

    public GameObject IASImageTitle;
    public GameObject IASImageLevelSelect;
    public GameObject IASImagePause;
    public GameObject IASImageLevelFinished;

    private UITexture adTextureNGUI;

    /// <summary>
    /// Does nothing until an image has arrived. Otherwise the same texture goes to all four ad
    /// slots, and each slot's GameObject needs a UITexture component.
    /// </summary>
    void applyTexture() {
        if (adImage != null) {
            // Title Screen Ad
            adTextureNGUI = IASImageTitle.GetComponent<UITexture>();
            adTextureNGUI.mainTexture = adImage;
            // Level Select Ad
            adTextureNGUI = IASImageLevelSelect.GetComponent<UITexture>();
            adTextureNGUI.mainTexture = adImage;
            // Pause Ad
            adTextureNGUI = IASImagePause.GetComponent<UITexture>();
            adTextureNGUI.mainTexture = adImage;
            // Level Finished Ad
            adTextureNGUI = IASImageLevelFinished.GetComponent<UITexture>();
            adTextureNGUI.mainTexture = adImage;
        }
    }

    /* </ Ad Code > */
	float taskTime = -1;
	/// <summary>
	/// taskTime -1 means there is no timer. timerTask starts true and turns false once the
	/// countdown drops below zero, and LevelComplete passes it as the second star.
	/// </summary>
	bool timerTask = true;
	// Update is called once per frame
	void Update () {
		if ( taskTime != -1 && taskTime > 0 ) 
			taskTime -= Time.deltaTime;
		// Example: taskTime 0.5 and deltaTime 0.7 give -0.2, so timerTask becomes false on this
		// frame.
		if ( taskTime != -1 && taskTime < 0 ) 
			timerTask = false;
		// Failure holds if health is zero or less, fuel is empty while the mission is not
		// finishing, the rotor object is inactive, or the helicopter is underwater.
		if ( Helicopter.main.GetHealth() <=0 || ( Helicopter.main.GetFuel()<=0 && !GameObject.Find("Mission"+currentMission).GetComponent<Mission>().isFinishing() ) || !Helicopter.main.rotor.gameObject.activeSelf || Enviroment.main.underWater ) {
			missionFailedTimer += Time.deltaTime;
			foreach ( FuelStation f in FindObjectsOfType( typeof(FuelStation) ) ) 
				f.SendMessage("OnFail");
			// Landing zones and checkpoints are only told to fail once the mission has left its
			// starting phase; fuel stations are told in either phase.
			if ( !GameObject.Find("Mission"+currentMission).GetComponent<Mission>().isStarting() ) {
				foreach ( LandingZone f in FindObjectsOfType( typeof(LandingZone) ) ) 
					f.SendMessage("OnFail");
				foreach ( Checkpoint f in FindObjectsOfType( typeof(Checkpoint) ) ) 
					f.SendMessage("OnFail");
			}
		} else {
			// Any frame without a failure condition resets the count, so the retreat panel only
			// follows an unbroken failure.
			missionFailedTimer = 0;      
			foreach ( FuelStation f in FindObjectsOfType( typeof(FuelStation) ) ) 
				f.SendMessage("OnUnfail");
		}

		// Example: at 60 fps the retreat panel appears after about 61 frames of continuous
		// failure.
		retreat.gameObject.SetActive(missionFailedTimer > 1);

		// Back goes up one screen level, checked in order: HUD toggles pause, pre- or post-session
		// goes to the main menu, main menu goes to the title, title quits. Only the first active
		// screen found is handled.
		if (Input.GetButtonDown("Back")) {
			if (hudUI.gameObject.activeSelf) {
				PauseButton.Instance.OnClickInstance();
			}else
			if (preSesPage.gameObject.activeSelf || postSesPage.gameObject.activeSelf) {
				ShowMainMenu();
			}else
			if (mainMenuUI.gameObject.activeSelf) {
				BacktoTitle();
			}else
			if (titleScreenUI.gameObject.activeSelf) {
				Application.Quit();
			}
		}
		
	}

	//Showing presession and postsession pages
	public void ShowMainMenu () { 
		titleScreenUI.gameObject.SetActive(false);
		// Leaving play resets the mission number to 0, which the failure check then uses to look
		// up "Mission0".
		currentMission = 0;
		tutorial.gameObject.SetActive(false);
		mainMenuUI.gameObject.SetActive(true);
		targetLockUI.gameObject.SetActive(false);
		hudUI.gameObject.SetActive(false);
		sesObjects.gameObject.SetActive(false);
		preSesPage.gameObject.SetActive(false);	
		postSesPage.gameObject.SetActive(false);
		mainMenuCamera.gameObject.SetActive(true);
        /* < Ad Code > */
	    MoreGamers.Instance.banner(MG.Enums.BannerSize.SMART_BANNER);
        /* </ Ad Code > */
		soundButtons.gameObject.SetActive(true);
	}

	public void ShowTitleScreen ()
	{ 
		tutorial.gameObject.SetActive(false);
		titleScreenUI.gameObject.SetActive(true);
		targetLockUI.gameObject.SetActive(false);
		hudUI.gameObject.SetActive(false);
		sesObjects.gameObject.SetActive(false);
		preSesPage.gameObject.SetActive(false);	
		postSesPage.gameObject.SetActive(false);
		mainMenuCamera.gameObject.SetActive(true);
	}

	public void ShowPresessionPage ()
	{ 
		mainMenuUI.gameObject.SetActive(false);
		tutorial.gameObject.SetActive(false);
		targetLockUI.gameObject.SetActive(false);
		hudUI.gameObject.SetActive(false);
		sesObjects.gameObject.SetActive(false);
		preSesPage.gameObject.SetActive(true);	
		postSesPage.gameObject.SetActive(false);
		mainMenuCamera.gameObject.SetActive(true);
		// Sound buttons are hidden from here until ShowMainMenu shows them again.
		soundButtons.gameObject.SetActive(false);
	}

	void ShowPostsessionPage ()
	{ 
		sesObjects.gameObject.SetActive(false);
		tutorial.gameObject.SetActive(false);
		targetLockUI.gameObject.SetActive(false);
		hudUI.gameObject.SetActive(false);
		preSesPage.gameObject.SetActive(false);
		postSesPage.gameObject.SetActive(true);
		mainMenuCamera.gameObject.SetActive(true);
		mainMenuUI.gameObject.SetActive(false);
        /* < Ad Code > */
        AdmobAd.Instance().Init(Analytics.AdmobID());
        AdmobAd.Instance().LoadInterstitialAd(true);
        /* </ Ad Code > */
    }

	//Starting and restarting sessions
	public void SetLevel ( int levelNumber ) {
		// Only selects the mission and shows its pre-session page; StartLevel does the actual
		// launch.
		freeMode = false;
		currentMission = levelNumber;
		ShowPresessionPage();
	}

	public void StartLevel () {
		Analytics.changeScreen("Level "+currentMission);
        /* < Ad Code > */
		AdmobAd.Instance().ShowInterstitialAd();
        /* </ Ad Code > */
		missionFailedTimer = 0;
		// The tutorial appears only in mission 1.
		tutorial.gameObject.SetActive( currentMission == 1 );
		timerTask = true;
		// Each session begins with no timer and the timer star still earnable; a mission can set a
		// limit through SetTimer.
		taskTime = -1;
		mainMenuUI.gameObject.SetActive(false);
		targetLockUI.gameObject.SetActive(true);
		hudUI.gameObject.SetActive(true);
		sesObjects.gameObject.SetActive(true);
		preSesPage.gameObject.SetActive(false);
		mainMenuCamera.gameObject.SetActive(false);
		foreach ( KeyValuePair<string,Mission> m in missions )
			m.Value.gameObject.SetActive(false);
		// If no Mission has this number, for example 999 in free flight, every Mission stays
		// inactive.
		if ( missions.ContainsKey("Mission"+currentMission) )
			missions["Mission"+currentMission].gameObject.SetActive(true);
	}
	
	public void SetStars( bool s1, bool s2, bool s3 ) {
		// Stars are only ever added, never removed: each is saved as earned if it was earned
		// before or now. Example: stored 1,0,0 merged with (false,true,false) gives 1,1,0. Missing
		// keys read as 0.
		bool[] saved = new bool[]{false,false,false};
		for( int i = 1; i <= 3; i++ )
			saved[i-1] = PlayerPrefs.GetInt("Mission "+currentMission+" "+i)==1;
		PlayerPrefs.SetInt("Mission "+currentMission+" 1", saved[0] || s1 ? 1 : 0 );
		PlayerPrefs.SetInt("Mission "+currentMission+" 2", saved[1] || s2 ? 1 : 0 );
		PlayerPrefs.SetInt("Mission "+currentMission+" 3", saved[2] || s3 ? 1 : 0 );
		PlayerPrefs.Save();
	}

	public void LevelComplete ( bool s1, bool s3 ) {
		// The middle star is the timer task, so it comes from timerTask rather than from the
		// caller.
		SetStars(s1,timerTask,s3);
		if ( freeMode )
			ShowMainMenu();
		else
			ShowPostsessionPage();
	}
	
	/// <summary>
	/// Returns "-" when there is no timer, "00:00" once it has run out, and otherwise floored
	/// minutes and seconds. Example: 75.6 gives minutes "1", padded to "01", then remaining 15.6
	/// floored to 15, so "01:15"; 9.4 gives "00:09".
	/// </summary>
	public string GetTimer () {
		if ( taskTime == -1 ) return "-";
		if ( taskTime <=0 ) return "00:00";
		string time = string.Empty;
		float remaining = taskTime;
		time += Mathf.FloorToInt(remaining/60).ToString();
		remaining -= Mathf.FloorToInt(remaining/60)*60;
		if ( time.Length < 2 ) time = "0"+time;
		time += ":";
		if ( remaining < 10 ) time += "0";
		time += Mathf.FloorToInt(remaining);
		return time;
	}


	//Menu buttons
	//starts the last free flight mode
	public void FreeFlightMode ()
	{ 
		// 999 marks free flight; LevelComplete then returns to the main menu instead of the
		// post-session page.
		currentMission = 999;			
		freeMode = true;
		soundButtons.gameObject.SetActive(false);
		StartLevel();
	}
	
	//Starts the game at first mission
	public void StartGame ()
	{ 
		// On the very first launch the player goes straight to mission 1's pre-session page; every
		// later launch opens the main menu.
		if (!PlayerPrefs.HasKey("FirstPlay")) {
			PlayerPrefs.SetInt("FirstPlay",1);
			titleScreenUI.gameObject.SetActive(false);
			SetLevel(1);
		} else {
			ShowMainMenu();
		}
	}
	
	//Returns to title screen
	public void BacktoTitle () {
		titleScreenUI.gameObject.SetActive(true);
		mainMenuUI.gameObject.SetActive(false);
	}

	//Refreshes current mission
	public void ReplayLevel ()
	{ 
		// Passes through the main menu state and the pre-session page, then StartLevel leaves the
		// session screens active. SetLevel also clears freeMode.
		titleScreenUI.gameObject.SetActive(false);
		tutorial.gameObject.SetActive(false);
		mainMenuUI.gameObject.SetActive(true);
		targetLockUI.gameObject.SetActive(false);
		hudUI.gameObject.SetActive(false);
		sesObjects.gameObject.SetActive(false);
		preSesPage.gameObject.SetActive(false);	
		postSesPage.gameObject.SetActive(false);
		mainMenuCamera.gameObject.SetActive(true);
        /* < Ad Code > */
	    MoreGamers.Instance.banner(MG.Enums.BannerSize.SMART_BANNER);
        /* </ Ad Code > */
		SetLevel( currentMission );
		StartLevel ();
	}
	
	//Proceeds to next mission
	public void NextLevel ()
	{ 
		// The mission number goes up without a check. If no Mission has the new number, StartLevel
		// later enables none.
		currentMission++;
		titleScreenUI.gameObject.SetActive(false);
		tutorial.gameObject.SetActive(false);
		mainMenuUI.gameObject.SetActive(true);
		targetLockUI.gameObject.SetActive(false);
		hudUI.gameObject.SetActive(false);
		sesObjects.gameObject.SetActive(false);
		preSesPage.gameObject.SetActive(false);	
		postSesPage.gameObject.SetActive(false);
		mainMenuCamera.gameObject.SetActive(true);
        /* < Ad Code > */
	    MoreGamers.Instance.banner(MG.Enums.BannerSize.SMART_BANNER);
        /* </ Ad Code > */
		SetLevel( currentMission );
	}
	
	public void ToggleSound() {
		soundMuted = !soundMuted;
		// Flips the volume between 1 and 0 and saves it, so the next Start reads the same muted
		// state. Each button's visibility is inverted, keeping exactly one of them shown.
		AudioListener.volume = 1 - AudioListener.volume;
		PlayerPrefs.SetFloat("Sound",AudioListener.volume);
		soundOnButton.gameObject.SetActive(!soundOnButton.gameObject.activeSelf);
		soundOffButton.gameObject.SetActive(!soundOffButton.gameObject.activeSelf);
	}

    /* < Ad Code > */
    public void IASTitleScreen() {
        Analytics.gua.sendEventHit("Internal Advertisements", "AdClicked", adURL + " - Title Screen");
        OpenURL();
    }
    public void IASLevelSelect() {
        Analytics.gua.sendEventHit("Internal Advertisements", "AdClicked", adURL + " - Level Select");
        OpenURL();
    }
    public void IASPause() {
        Analytics.gua.sendEventHit("Internal Advertisements", "AdClicked", adURL + " - Pause");
        OpenURL();
    }
    public void IASLevelFinished() {
        Analytics.gua.sendEventHit("Internal Advertisements", "AdClicked", adURL + " - Level Finished");
        OpenURL();
    }
    public void MoreGamesTitleScreen() {
        Analytics.gua.sendEventHit("More Games", "ButtonClicked", "Title Screen");
        Application.OpenURL(Analytics.MoreGames());
    }
    public void MoreGamesLevelSelect() {
        Analytics.gua.sendEventHit("More Games", "ButtonClicked", "Level Select");
        Application.OpenURL(Analytics.MoreGames());
    }
    public void MoreGamesPause() {
        Analytics.gua.sendEventHit("More Games", "ButtonClicked", "Pause");
        Application.OpenURL(Analytics.MoreGames());
    }
    public void MoreGamesLevelFinished() {
        Analytics.gua.sendEventHit("More Games", "ButtonClicked", "Level Finished");
        Application.OpenURL(Analytics.MoreGames());
    }

    public void OpenURL() {
        // Falls back to the more-games page when no banner URL has arrived yet or it is null.
        if (adURL != "default" && adURL != null) {
            Application.OpenURL (adURL);
        } else {
            Application.OpenURL(Analytics.MoreGames());
        }
    }
    /* </ Ad Code > */

	//Help functions
	public bool IsCriticalTime () {
		// Also true after the timer has run out, because expired values are negative but not -1.
		return taskTime != -1 && taskTime < 10;	
	}
	
	//explicitly sets timer
	public void SetTimer ( float timeToTask ) {
		taskTime = timeToTask;
		// A zero or negative limit turns the timer off by storing -1.
		if ( taskTime <= 0 )
			taskTime = -1;
	}
	
	public void LevelFailed () {
		// Unpauses through the pause button first so its widgets and paused flag switch back
		// together.
		if (PauseButton.Instance.paused)
			PauseButton.Instance.OnClickInstance();
		timerTask = false;
		Time.timeScale = 1;
		// Passing false only withholds new stars; stars already saved stay, because SetStars
		// merges them.
		LevelComplete(false,false);
	}
}
