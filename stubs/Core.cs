// Stand-in for the Unity engine's value types and services that the game's scripts call: vectors,
// Rect, Color, Mathf, Random, Time, Input, Screen, Camera, Application, PlayerPrefs, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public static Vector2 operator *(Vector2 v, float k) { return new Vector2(v.x * k, v.y * k); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator *(Vector3 v, float k) { return new Vector3(v.x * k, v.y * k, v.z * k); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public void Set(float x, float y, float width, float height) { this = new Rect(x, y, width, height); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public static class Random {
		static System.Random rng = new System.Random();
		/// <summary>The top is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>The top is included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * rng.Next(0, 1000001) / 1000000f; }
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	/// <summary>
	/// Only None and Escape exist here, while Unity's KeyCode has a member for each key.
	/// </summary>
	public enum KeyCode { None, Escape }

	public static class Input {
		internal static bool down;
		internal static KeyCode key;
		public static Vector3 mousePosition;
		/// <summary>
		/// Only button 0 can report a press here, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetKeyDown(KeyCode code) { return code != KeyCode.None && key == code; }
	}

	public static class Screen {
		/// <summary>Set by the host.</summary>
		public static int width = 480, height = 800;
	}

	public static class SystemInfo {
		public static bool supportsAccelerometer = false;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main {
			get { return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		/// <summary>
		/// Both mappings treat the camera as orthographic and unrotated, whatever it is set to,
		/// while Unity uses the camera's own projection and rotation.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		/// <summary>Drops the scene's objects but those kept by DontDestroyOnLoad and builds the named scene.</summary>
		public static void LoadLevel(string name) { Engine.Load(name); }

		public static void Quit() {
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	/// <summary>Values kept in playerprefs.txt of the data folder: read on first use, written by Save.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Engine.DataDir, "playerprefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							string[] kv = line.Split('\t', 2);
							values[kv[0]] = kv[1];
						}
					}
				}
				return values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static int GetInt(string key, int defaultValue = 0) {
			return Values.TryGetValue(key, out string s) && int.TryParse(s, out int v) ? v : defaultValue;
		}
		public static void SetString(string key, string value) { Values[key] = value; }
		public static string GetString(string key, string defaultValue = "") {
			return Values.TryGetValue(key, out string s) ? s : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		/// <summary>
		/// Values reach the file only through Save, while Unity also writes PlayerPrefs to disk
		/// when the application quits.
		/// </summary>
		public static void Save() {
			Directory.CreateDirectory(Engine.DataDir);
			File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value));
		}
	}
}
