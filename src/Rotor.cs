/*
 * Spins the rotor around its local Z axis in proportion to a speed shared by all rotors. At speeds
 * of 20 and above it switches from this renderer to the fast renderer. The fast texture offset
 * slides in eighths as the speed passes each threshold.
 */
using UnityEngine;

public class Rotor : MonoBehaviour {
	/// <summary>
	/// Static, so SetSpeed on any Rotor changes the speed of every rotor.
	/// </summary>
	static float speed=0;
	Material fastMat;
	public Renderer fastRen;
	float offset;
	float[] speedStates = new float[8]{0,20,30,40,50,60,70,80};

	void Awake () {
		// This is the shared material, so offset changes reach every renderer that uses it.
		fastMat = fastRen.sharedMaterial;
	}
	
	void Update () {
		transform.Rotate(new Vector3(0,0,speed*Time.deltaTime*20));
		UpdateState();
	}
	
	//updates the rotor material
	void UpdateState () {
		renderer.enabled = speed < speedStates[1];
		fastRen.enabled = speed >= speedStates[1];
		offset = 0;
		// Adds 1/8 for each threshold passed. Example: speed 45 passes 0, 20, 30 and 40, giving an
		// offset of 0.5.
		for ( int i=0;i<speedStates.Length;i++ ) {
			if ( speed > speedStates[i] )
				offset += 1.0f/speedStates.Length;
			else break;
		}
		fastMat.SetTextureOffset("_MainTex",Vector2.right*offset);
	}

	public void SetSpeed ( float s ) {
		speed = s;
	}
}
