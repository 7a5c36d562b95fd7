using UnityEngine;

/// <summary>
/// A mission's children are its steps, shown one at a time in order. Each step sends NextStep to
/// the mission when it is done; after the last one the mission is complete.
/// </summary>
public class Mission : MonoBehaviour {
	// Seconds allowed for the mission; 0 means no time limit.
	public float timeLimit;
	int step;

	void OnEnable () {
		step = 0;
		for ( int i = 0; i < transform.childCount; i++ )
			transform.GetChild(i).gameObject.SetActive(false);
		Missions.main.SetTimer(timeLimit);
		transform.GetChild(0).gameObject.SetActive(true);
	}

	void NextStep () {
		transform.GetChild(step).gameObject.SetActive(false);
		step++;
		if ( step < transform.childCount )
			transform.GetChild(step).gameObject.SetActive(true);
		else
			Missions.main.LevelComplete(true, Helicopter.main.GetHealth() >= Helicopter.main.maxHealth);
	}

	public bool isStarting () {
		return step == 0;
	}

	public bool isFinishing () {
		return step == transform.childCount-1;
	}
}
