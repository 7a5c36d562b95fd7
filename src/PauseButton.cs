/*
 * Toggles pause during a session by flipping Time.timeScale between 0 and 1 and inverting the
 * visibility of each control widget. The pause retreat panel shows only while paused and while
 * Missions' own failure retreat is hidden. The pause state is forwarded to the tutorial when it is
 * active. Missions calls OnClickInstance for the Back key and from LevelFailed.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {
	public static PauseButton Instance;
	public Transform retreat;
	public Transform powerBtn, stick, sideBtns, rotorSlider, topBar, cameraBtn;
	public GameObject tutorial;

	public bool paused;

	void Start () {
		Instance = this;
	}
	
	void OnEnable () {
		retreat.gameObject.SetActive(false);
		// Every time the HUD becomes active, the game starts unpaused.
		paused = false;
		Time.timeScale = 1;
	}
	
	void OnClick () {
		Time.timeScale = Time.timeScale == 0 ? 1 : 0;
		retreat.gameObject.SetActive( Time.timeScale == 0 && !Missions.main.retreat.gameObject.activeSelf );
		// Widgets are inverted rather than set, so they match the pause state only if toggles
		// alternate from an unpaused start.
		powerBtn.gameObject.SetActive(!powerBtn.gameObject.activeSelf);
		stick.gameObject.SetActive(!stick.gameObject.activeSelf);
		sideBtns.gameObject.SetActive(!sideBtns.gameObject.activeSelf);
		rotorSlider.gameObject.SetActive(!rotorSlider.gameObject.activeSelf);
		topBar.gameObject.SetActive(!topBar.gameObject.activeSelf);
		cameraBtn.gameObject.SetActive(!cameraBtn.gameObject.activeSelf);
		paused=!paused;
		if ( tutorial.activeSelf )
			tutorial.SendMessage("OnPause",paused);
	}
	
	public void OnClickInstance () {OnClick();}
}
