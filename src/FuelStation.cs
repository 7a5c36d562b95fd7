using UnityEngine;

/// <summary>
/// Fills the helicopter's tank while it is within the radius, unless the mission is failing.
/// </summary>
public class FuelStation : MonoBehaviour {
	public float radius = 5;
	// Fuel added per second.
	public float fillRate = 10;
	bool failed;

	void Update () {
		if ( failed || Vector3.Distance(Helicopter.main.transform.position, transform.position) > radius ) return;
		Helicopter.main.SetFuel(Mathf.Min(Helicopter.main.tankSize, Helicopter.main.GetFuel()+fillRate*Time.deltaTime));
	}

	void OnFail () {
		failed = true;
	}

	void OnUnfail () {
		failed = false;
	}
}
