// The example host: does Unity's part for the game scripts on the stand-in engine. It builds the
// race (or, given "menu", the menu) scene, then runs the frame loop on commands read one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

Screen.width = 1280;
Screen.height = 800;
// With no argument FirstOrDefault gives null, so the race scene loads; only the exact word menu
// loads the menu.
Scenes.Load(args.FirstOrDefault() == "menu" ? "MainMenu" : "Race");
string line;
while ((line = Console.ReadLine()) != null) {
	var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// One entry per word after the command: the first object with that name, active or not, or
	// null when no object has it.
	var named = word.Skip(1).Select(n => Engine.objects.FirstOrDefault(o => o.name == n)).ToArray();
	// Invariant culture, so 1.5 parses the same in every locale.
	float Number(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
	try {
		switch (word.FirstOrDefault()) {
			// A blank line gives no words, so it runs one frame of 1/60 s.
			case null: Engine.Frame(1 / 60f); break;
			case "frames": for (int i = int.Parse(word[1]); i > 0; i--) Engine.Frame(1 / 60f); break;
			case "key" when Enum.TryParse(word[1], out KeyCode key): Engine.key = key; break;
			case "click": Engine.click = new Vector2(Number(1), Number(2)); break;
			// A value with a dot is stored as a float, so pref HighScore 40 stores the int 40,
			// which GetFloat does not read.
			case "pref" when word[2].Contains('.'): PlayerPrefs.SetFloat(word[1], Number(2)); break;
			case "pref": PlayerPrefs.SetInt(word[1], int.Parse(word[2])); break;
			case "move" when named[0] != null: named[0].transform.position = new Vector3(Number(2), Number(3), Number(4)); break;
			case "touch" when named[0] != null && named[1] != null: Scenes.Touch(named[0], named[1]); break;
			case "send" when named[0] != null: named[0].SendMessage(word[2]); break;
			// continue skips the state printout. key, click and pref print it without running a
			// frame, so their input waits for the next frame.
			default: Console.WriteLine("unknown command or name: " + line); continue;
		}
	} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
		Console.WriteLine("unknown command or name: " + line);
		continue;
	}
	foreach (var drawn in Engine.drawn)
		Console.WriteLine("drew " + drawn);
	Console.WriteLine($"timeScale {Time.timeScale}, level {Application.loadedLevelName}");
	foreach (var o in Engine.objects.Where(o => o.active))
		Console.WriteLine($"  {o.name} [{o.tag}] at {o.transform.position} heading {o.transform.localEulerAngles.y:F0}");
}
