/*
 * Shows the children of MobileTutorial one at a time, each for six seconds counted from enable,
 * and hides them all while paused.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	Transform[] stages;
	float timer;
	float updateTimer;
	public Transform MetroTutorial;
	public Transform MobileTutorial;

	void Awake () {
		MetroTutorial.active = false;
		MobileTutorial.active = true;
		// The stage list is built only once.
		if (stages != null)
			return;
		stages = new Transform[MobileTutorial.childCount];
		for (int i = 0; i<stages.Length; i++) {
			stages[i] = MobileTutorial.GetChild(i);
			stages[i].gameObject.SetActive(false);
		}
	}
	
	void Update () {
		timer += Time.deltaTime;
		// Visibility is recalculated at most every half second.
		if (updateTimer + 0.5f > Time.time) return;
		updateTimer = Time.time;
		for (int i= 0; i<stages.Length; i++) {
			// Stage i is visible while the timer is between 6i and 6(i+1); a timer of 7 shows
			// stage 1.
			stages[i].gameObject.SetActive(timer == Mathf.Clamp(timer,6*i,6*(i+1)));
        }
	}
	void OnEnable () {
		timer = 0;
		updateTimer = 0;
	}

	void OnPause (bool pause) {
		if (pause) {
			for (int i = 0; i<stages.Length; i++) {
				stages[i].gameObject.SetActive(false);
			}
		} else {
			for (int i= 0; i<stages.Length; i++) {
				stages[i].gameObject.SetActive(timer == Mathf.Clamp(timer,6*i,6*(i+1)));
			}
		}
	}
}
