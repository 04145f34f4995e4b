// The example does Unity's part for the game: it registers the scenes, loads the splash, loads main
// as the logo's animation does at its end, then runs frames and reads typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	const string USAGE = "commands: wait SECONDS | tap [X Y] | click OBJECT METHOD [N] | key NAME | show";

	public static void Main() {
		Launch();
		Run(Console.In);
	}

	/// <summary>The splash for one second, then the main scene and its first frame.</summary>
	public static void Launch() {
		Scenes.Register();
		Application.LoadLevel("splash");
		Wait(1f);
		((SplashLogo)UnityEngine.Object.FindObjectOfType(typeof(SplashLogo))).LoadNextScene();
		Engine.Frame();
	}

	public static void Wait(float seconds) {
		for (int i = 0; i < Math.Round(seconds / Engine.STEP); i++) Engine.Frame();
	}

	static IEnumerable<GameObject> Active(IEnumerable<GameObject> objects) {
		foreach (GameObject g in objects.Where(g => g.activeSelf)) {
			yield return g;
			foreach (GameObject child in Active(Children(g))) yield return child;
		}
	}

	static IEnumerable<GameObject> Children(GameObject g) {
		return Enumerable.Range(0, g.transform.childCount).Select(i => g.transform.GetChild(i).gameObject);
	}

	/// <summary>The n-th active object of that name, 0 first, in the order show prints them.</summary>
	public static GameObject Find(string name, int n = 0) {
		return Active(Engine.Roots()).Where(g => g.name == name).ElementAtOrDefault(n);
	}

	/// <summary>What a button does: sends the method to the object, then runs a frame.</summary>
	public static void Click(string name, string method, int n = 0) {
		GameObject target = Find(name, n);
		if (target == null) {
			Console.WriteLine("no active object " + name);
			return;
		}
		target.SendMessage(method);
		Engine.Frame();
	}

	/// <summary>The screen as text: each active object under its parent, with its text, sprite, renderer and sounds.</summary>
	public static string Show() {
		StringBuilder screen = new StringBuilder();
		Print(screen, Engine.Roots(), "");
		return screen.ToString();
	}

	static void Print(StringBuilder screen, IEnumerable<GameObject> objects, string indent) {
		foreach (GameObject g in objects.Where(g => g.activeSelf)) {
			screen.Append(indent + g.name);
			Text text = g.GetComponent<Text>();
			if (text != null) screen.Append(" \"" + text.text + "\"");
			Sprite sprite = g.GetComponent<Image>()?.sprite ?? g.GetComponent<SpriteRenderer>()?.sprite;
			if (sprite != null) screen.Append(" [" + sprite.name + "]");
			Renderer renderer = g.GetComponent<Renderer>();
			if (renderer != null) screen.Append(renderer.enabled ? " renderer on" : " renderer off");
			AudioSource audio = g.GetComponent<AudioSource>();
			if (audio != null) screen.Append(" sounds " + audio.played.Count);
			screen.AppendLine();
			Print(screen, Children(g), indent + "  ");
		}
	}

	public static void Run(TextReader input) {
		string line;
		while (!Engine.quit && (line = input.ReadLine()) != null) {
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			try {
				switch (w[0]) {
				case "wait":
					Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
					break;
				case "tap":
					if (w.Length > 2) {
						Engine.Tap(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
					} else {
						Engine.Tap(Screen.width / 2f, Screen.height / 4f);
					}
					break;
				case "click":
					Click(w[1], w[2], w.Length > 3 ? int.Parse(w[3]) : 0);
					break;
				case "key":
					Engine.Key(Enum.Parse<KeyCode>(w[1], true));
					break;
				case "show":
					Console.Write(Show());
					break;
				default:
					Console.WriteLine(USAGE);
					break;
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Console.WriteLine(USAGE);
			}
		}
	}
}
