// Stand-in for the analytics client plug-in: no server; it prints each hit.
using System;

public class AnalyticsClient {
	public void sendEventHit (string category, string action, string label) {
		Console.WriteLine("[analytics] event " + category + " / " + action + (label == null ? "" : " / " + label));
	}

	public void sendScreenHit (string screen) {
		Console.WriteLine("[analytics] screen " + screen);
	}
}
