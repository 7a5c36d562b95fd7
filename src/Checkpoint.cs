using UnityEngine;

/// <summary>
/// A mission step with its own target marker. It is done when the helicopter comes within its
/// radius; after OnFail it no longer counts the helicopter.
/// </summary>
public class Checkpoint : MonoBehaviour {
	public float radius = 5;
	TargetLock marker;
	bool failed;

	void OnEnable () {
		failed = false;
		marker = TargetLock.main.GetNewTargetLock(transform);
	}

	void Update () {
		if ( failed || !Reached() ) return;
		marker.Off(false);
		transform.parent.SendMessage("NextStep");
	}

	protected virtual bool Reached () {
		return Vector3.Distance(Helicopter.main.transform.position, transform.position) <= radius;
	}

	void OnFail () {
		failed = true;
		marker.Off(false);
	}
}
