// Stand-in for the rest of the game engine (UnityEngine) that the scripts call: maths, time, input,
// saved settings, the ground for ray casts, the camera's projection, renderers and materials, and
// the application. Nothing is drawn; the application's browser and log are lines on the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 right { get { return new Vector2(1, 0); } }

		public static Vector2 operator * (Vector2 v, float f) {
			return new Vector2(v.x * f, v.y * f);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static float Distance (Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Mathf.Clamp01(t);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator - (Vector3 v) {
			return new Vector3(-v.x, -v.y, -v.z);
		}

		public static Vector3 operator * (Vector3 v, float f) {
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}

		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	// Kept as Euler angles, which is all the scripts read.
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler (float x, float y, float z) {
			Quaternion q;
			q.eulerAngles = new Vector3(x, y, z);
			return q;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static int FloorToInt (float f) { return (int)Math.Floor(f); }
		public static int RoundToInt (float f) { return (int)Math.Round(f); }
		public static float Abs (float f) { return Math.Abs(f); }
		public static float Min (float a, float b) { return Math.Min(a, b); }
		public static float Clamp01 (float f) { return Clamp(f, 0, 1); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float Clamp (float f, float min, float max) {
			return f < min ? min : f > max ? max : f;
		}

		public static float MoveTowards (float current, float target, float maxDelta) {
			if (Math.Abs(target - current) <= maxDelta)
				return target;
			return current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Time {
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Input {
		static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

		// The start program presses a button; it reads as down for the next frame.
		public static void Press (string button) {
			pressed.Add(button);
		}

		internal static void NextFrame () {
			down = pressed;
			pressed = new HashSet<string>();
		}

		public static bool GetButtonDown (string button) {
			return down.Contains(button);
		}
	}

	public static class Application {
		// Set by Quit; the start program ends when it is.
		public static bool quit;

		public static void OpenURL (string url) {
			Console.WriteLine("[browser] " + url);
		}

		public static void Quit () {
			Console.WriteLine("[application] quit");
			quit = true;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine("[log] " + message);
		}
	}

	// Kept in a file in the working directory by Save and read back at the next start.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static readonly Dictionary<string, float> values = Load();

		static Dictionary<string, float> Load () {
			Dictionary<string, float> read = new Dictionary<string, float>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file)) {
					string[] kv = line.Split('\t');
					read[kv[0]] = float.Parse(kv[1], CultureInfo.InvariantCulture);
				}
			return read;
		}

		public static void Save () {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, float> kv in values)
				lines.Add(kv.Key + "\t" + kv.Value.ToString(CultureInfo.InvariantCulture));
			File.WriteAllLines(file, lines);
		}

		public static bool HasKey (string key) { return values.ContainsKey(key); }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void SetFloat (string key, float value) { values[key] = value; }
		public static int GetInt (string key) { return (int)GetFloat(key); }
		public static void DeleteAll () { values.Clear(); }

		public static float GetFloat (string key) {
			float v;
			return values.TryGetValue(key, out v) ? v : 0;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
	}

	public static class Physics {
		// The ground is the plane y = 0; the direction is a unit vector.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			float along = -origin.y / direction.y;
			if (!(along >= 0 && along <= maxDistance))
				return false;
			hit.point = origin + direction * along;
			hit.distance = along;
			return true;
		}
	}

	public class Camera : Component {
		// Plain perspective from the camera's position looking along +z, 90 degrees high. z of the
		// result is the depth, negative behind the camera.
		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 d = p - transform.position;
			float f = Screen.height / 2f;
			return new Vector3(Screen.width / 2f + d.x / d.z * f, Screen.height / 2f + d.y / d.z * f, d.z);
		}
	}

	public class Texture2D : Object {
	}

	public class Material {
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material () {
		}

		public Material (Material source) {
			offsets = new Dictionary<string, Vector2>(source.offsets);
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetTextureOffset (string name, Vector2 offset) { offsets[name] = offset; }
		public Vector2 GetTextureOffset (string name) { return offsets.GetValueOrDefault(name); }
		public void SetColor (string name, Color color) { colors[name] = color; }
		public Color GetColor (string name) { return colors.GetValueOrDefault(name); }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		Material own;

		// This renderer's own copy of the shared material, made on first use.
		public Material material {
			get {
				if (own == null)
					own = new Material(sharedMaterial);
				return own;
			}
		}
	}
}
