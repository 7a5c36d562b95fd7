/*
 * Checks what the views show in mission 1: the rotor's spin, its choice of renderer and its
 * texture offset, the shadow's place, scale and fade with height, and a marker label that follows
 * its target, pins to the screen edge and is replaced once its target is reached. Offset reads the
 * x texture offset of a renderer's shared material.
 */
using UnityEngine;
using Xunit;

public class ViewTests {
	static void StartMission () {
		Play.Start("Missions SetLevel 1", "Missions StartLevel", "ad close");
	}

	static float Offset (Renderer r) {
		return r.sharedMaterial.GetTextureOffset("_MainTex").x;
	}

	[Fact]
	public void RotorSpinsAtHelicopterSpeedWithRendererAndOffsetBySpeed () {
		StartMission();
		Rotor rotor = Helicopter.main.rotor;
		float z = rotor.transform.eulerAngles.z;
		Play.Type("");
		// An empty typed line runs one frame, over which the rotor turns by 40 × Engine.step × 20
		// degrees.
		Assert.Equal(z + 40 * Engine.step * 20, rotor.transform.eulerAngles.z, 3);
		Assert.True(rotor.fastRen.enabled);
		Assert.False(rotor.renderer.enabled);
		Assert.Equal(3 / 8f, Offset(rotor.fastRen));
		Helicopter.main.SetPower(0.5625f, true);
		Play.Type("");
		// Raising power to 0.5625 moves the fast renderer's offset from 3/8 to 0.5.
		Assert.Equal(0.5f, Offset(rotor.fastRen));
		Helicopter.main.SetPower(1, true);
		Helicopter.main.SetEngine(false, false);
		Play.Type("");
		Assert.Equal(7 / 8f, Offset(rotor.fastRen));
		Helicopter.main.SetEngine(false, true);
		Play.Type("");
		Assert.True(rotor.renderer.enabled);
		Assert.False(rotor.fastRen.enabled);
		// With the engine off, the slow renderer is used and the fast renderer's offset is 0.
		Assert.Equal(0, Offset(rotor.fastRen));
	}

	[Fact]
	public void ShadowLiesUnderTheHelicopterScaledAndFadedByHeight () {
		StartMission();
		Transform shadow = GameObject.Find("Shadow").transform;
		Helicopter.main.transform.rotation = Quaternion.Euler(10, 90, 0);
		Play.Type("move Helicopter 3 4 5");
		// Positions are compared as printed text rather than as exact floats.
		Assert.Equal(new Vector3(3, 0.4f, 5).ToString(), shadow.position.ToString());
		// The shadow keeps the yaw of 90 but drops the pitch of 10.
		Assert.Equal(new Vector3(0, 90, 0), shadow.eulerAngles);
		Assert.Equal(2, shadow.localScale.x);
		Assert.Equal(0.2f, shadow.renderer.material.GetColor("_Color").a);
		Play.Type("move Helicopter 3 0.5 5");
		Assert.Equal(0.5625f, shadow.renderer.material.GetColor("_Color").a);
		Play.Type("move Helicopter 3 0 5");
		Assert.Equal(0.6f, shadow.renderer.material.GetColor("_Color").a);
		// On the ground the shadow is at scale 1 and alpha 0.6, against scale 2 and alpha 0.2 at
		// height 4.
		Assert.Equal(1, shadow.localScale.x);
	}

	[Fact]
	public void MarkerFollowsItsTargetPinnedToTheEdge () {
		StartMission();
		TargetLock marker = (TargetLock)Object.FindObjectsOfType(typeof(TargetLock))[0];
		Assert.Equal("Message", marker.label.text);
		Assert.Equal(new Vector3(0, 0, 0), marker.label.transform.localPosition);
		Play.Type("move Camera 200 10 30");
		// A target off to the side pins the label at -640, half of the root's 1280 width.
		Assert.Equal(new Vector3(-640, 0, 0), marker.label.transform.localPosition);
		Play.Type("move Camera 30 10 100");
		Assert.Equal(new Vector3(-640, 0, 0), marker.label.transform.localPosition);
		marker.SetMessage("Fly here");
		marker.SetInfoState();
		marker.SetColor(new Color(1, 0, 0, 1));
		Play.Type("wait 1.1");
		Assert.Equal("Fly here", marker.label.text);
		// After 1.1 seconds the info state shows the new message at font size 64, with a red
		// sprite.
		Assert.Equal(64, marker.label.fontSize);
		Assert.Equal(1, marker.lockS.color.r);
		marker.SetFallowingState();
		Play.Type("wait 1.1");
		Assert.Equal(0, marker.label.fontSize);
		Play.Type("move Helicopter 0 10 40", "wait 0.5");
		Assert.InRange(marker.transform.localScale.x, 0.3f, 0.7f);
		Play.Type("wait 0.6");
		// Reaching the checkpoint shrinks the marker and then destroys it, after which a new
		// marker is found.
		Assert.False(marker);
		Assert.NotSame(marker, Object.FindObjectsOfType(typeof(TargetLock))[0]);
	}
}
