using UnityEngine;

/// <summary>
/// A checkpoint that counts the helicopter only when it is down on it: within its radius across and
/// at its height.
/// </summary>
public class LandingZone : Checkpoint {
	// How far above or below the zone still counts as at its height.
	public float heightTolerance = 0.1f;

	protected override bool Reached () {
		Vector3 d = Helicopter.main.transform.position - transform.position;
		bool down = Mathf.Abs(d.y) <= heightTolerance;
		d.y = 0;
		return down && d.magnitude <= radius;
	}
}
