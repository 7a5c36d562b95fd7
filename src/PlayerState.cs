/*
 * When enabled, moves Helicopter.main to this transform and applies the stored fuel fraction,
 * power and engine state. It then tells its parent to move on to NextStep.
 */
using UnityEngine;

public class PlayerState : MonoBehaviour {
    public float fuel;
    public bool engine;
    public float powerBar;
    
    void OnEnable () {
      if (!Helicopter.main) return;
      Helicopter.main.transform.position = transform.position;
      Helicopter.main.transform.rotation = transform.rotation;
      // Fuel is a fraction of the tank. Example: 0.5 with tankSize 200 sets 100.
      Helicopter.main.SetFuel(fuel*Helicopter.main.tankSize);
      Helicopter.main.SetPower(powerBar,true);
      Helicopter.main.SetEngine(engine,true);
      transform.parent.SendMessage("NextStep");
    }
}
