// Runs the game as the example joins it, each test on a fresh engine and its own data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	public static StringWriter Log;

	static Dictionary<FieldInfo, object> start;

	/// <summary>As a new process: every static of the engine, the game and the example as at its start.</summary>
	public static void Fresh(bool keepData = false) {
		start ??= new[] { typeof(Engine).Assembly, typeof(GameLoop).Assembly, typeof(Program).Assembly }
			.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));
		foreach (var (field, value) in start) field.SetValue(null, Copy(value));
		if (!keepData) Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid()));
		Console.SetOut(Log = new StringWriter());
	}

	// Tables get a copy of their start; collections, empty at the start, a new one.
	static object Copy(object value) {
		if (value is Array table) return table.Clone();
		return value is IEnumerable and not string ? Activator.CreateInstance(value.GetType()) : value;
	}

	public static void Launch() {
		Fresh();
		Program.Launch();
	}

	public static void Click(string method) { Program.Click("Buttons", method); }

	public static GameObject Find(string name, int n = 0) { return Program.Find(name, n); }

	public static string Text(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }

	public static void Until(Func<bool> done, float seconds = 10f) {
		for (int i = 0; !done(); i++) {
			if (i * Engine.STEP > seconds) throw new TimeoutException();
			Engine.Frame();
		}
	}

	/// <summary>Title, tutorial skipped, the resume countdown run out: play is on.</summary>
	public static void StartRound() {
		Click("ButtonPlayListener");
		Click("ButtonPlayTutorialListener");
		Until(() => Find("PauseUI") == null);
	}

	public static void Wait(float seconds) { Program.Wait(seconds); }

	public static void Tap() { Engine.Tap(Screen.width / 2f, Screen.height / 4f); }

	/// <summary>Taps in the frame that the next flash comes.</summary>
	public static void TapOnFlash() {
		AudioSource thunder = Find("Flash").GetComponent<AudioSource>();
		int flashes = thunder.played.Count;
		Until(() => thunder.played.Count > flashes);
		Tap();
	}

	/// <summary>A round in which the first window is missed, on to the result screen.</summary>
	public static void ToResult() {
		StartRound();
		Until(() => Find("ResultUI") != null);
	}
}
