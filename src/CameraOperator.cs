/*
 * Keeps the last-awoken operator in main and returns its assigned camera.
 */
using UnityEngine;

public class CameraOperator : MonoBehaviour {
	public static CameraOperator main;
	public Camera currentCamera;

	void Awake () {
		main = this;
	}

	public Camera GetCurrentCamera () {
		return currentCamera;
	}
}
