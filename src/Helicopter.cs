using UnityEngine;

/// <summary>
/// The player's helicopter. While the engine runs it burns fuel with power and spins its rotor up
/// or down towards power times the top rotor speed; with the engine off the rotor winds down.
/// </summary>
public class Helicopter : MonoBehaviour {
	public static Helicopter main;
	public Rotor rotor;
	public float tankSize = 100;
	// Fuel burnt per second at full power.
	public float burnRate = 1;
	public float maxHealth = 100;
	public float health;
	public float topRotorSpeed = 80;
	// Rotor speed gained or lost per second.
	public float spinUp = 40;

	float fuel;
	float power;
	bool engine;
	float rotorSpeed;

	void Awake () {
		main = this;
		health = maxHealth;
		fuel = tankSize;
	}

	void Update () {
		if ( engine ) {
			fuel -= power*burnRate*Time.deltaTime;
			if ( fuel < 0 ) fuel = 0;
		}
		rotorSpeed = Mathf.MoveTowards(rotorSpeed, TargetRotorSpeed(), spinUp*Time.deltaTime);
		rotor.SetSpeed(rotorSpeed);
	}

	float TargetRotorSpeed () {
		return engine ? power*topRotorSpeed : 0;
	}

	public float GetHealth () {
		return health;
	}

	public float GetFuel () {
		return fuel;
	}

	public void SetFuel ( float f ) {
		fuel = f;
	}

	// With instant set the rotor takes its new speed at once instead of spinning to it.
	public void SetPower ( float p, bool instant ) {
		power = p;
		if ( instant ) rotorSpeed = TargetRotorSpeed();
	}

	public void SetEngine ( bool on, bool instant ) {
		engine = on;
		if ( instant ) rotorSpeed = TargetRotorSpeed();
	}
}
