using UnityEngine;

/// <summary>
/// Tells whether the helicopter is under water. Off the session nothing is.
/// </summary>
public class Enviroment : MonoBehaviour {
	public static Enviroment main;
	public float waterLevel = 0;
	public bool underWater;

	void Awake () {
		main = this;
	}

	void Update () {
		underWater = Helicopter.main.transform.position.y < waterLevel;
	}

	void OnDisable () {
		underWater = false;
	}
}
