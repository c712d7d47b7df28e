// The start: does Unity's part. Registers the game's two scenes, loads MenuScene and turns typed
// commands into input, one a line, each running at least one frame.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Scenes.Register();
		Engine.Boot("MenuScene");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			if (!Execute(line)) break;
		}
		return 0;
	}

	// Runs one command; false once the program is to end.
	public static bool Execute(string line)
	{
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string command = words[0].ToLowerInvariant();
		string argument = words.Length > 1 ? words[1] : string.Empty;
		float dx, dy, seconds;
		KeyCode key;
		if (command == "quit") return false;
		if (command == "click" && words.Length == 2) {
			UIButton button = Engine.All<UIButton>().FirstOrDefault(b => b.name == argument);
			if (button == null) return Say("no button named " + argument + " on the screen");
			button.Click();
			Engine.RunFrame();
		} else if (command == "key" && words.Length == 2 && Enum.TryParse(argument, true, out key) && key != KeyCode.None) {
			Engine.PressKey(key);
			Engine.RunFrame();
		} else if ((command == "mouse" || command == "drag") && words.Length == 3 && Number(words[1], out dx) && Number(words[2], out dy)) {
			Engine.MoveMouse(dx, dy, command == "drag");
			Engine.RunFrame();
		} else if (command == "wait" && words.Length == 2 && Number(argument, out seconds) && seconds >= 0) {
			Engine.Run(seconds);
		} else if (command == "screen" && words.Length == 1) {
			Engine.RunFrame();
			Screen();
		} else if (command == "look" && words.Length == 1) {
			Engine.RunFrame();
			Look();
		} else {
			return Say("unknown command: " + line.Trim() + " (click NAME, key NAME, mouse DX DY, drag DX DY, wait SECONDS, screen, look, quit)");
		}
		return !Engine.QuitRequested;
	}

	static bool Say(string text)
	{
		Console.WriteLine(text);
		return true;
	}

	static bool Number(string text, out float value)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// Each active label's text and each active sprite's name.
	static void Screen()
	{
		Console.WriteLine("[" + Application.loadedLevelName + "]");
		foreach (Component widget in Engine.All<Component>()) {
			if (widget is UILabel) Console.WriteLine(PathOf(widget.transform) + ": " + ((UILabel)widget).text);
			if (widget is UISprite) Console.WriteLine(PathOf(widget.transform) + " [" + ((UISprite)widget).spriteName + "]");
		}
	}

	// What the main camera sees, with its bearing (degrees right of straight ahead) and distance.
	static void Look()
	{
		Camera camera = Camera.main;
		var seen = Engine.All<Renderer>().Where(r => r.isVisible).ToList();
		if (camera == null || seen.Count == 0) {
			Console.WriteLine("nothing in view");
			return;
		}
		foreach (Renderer r in seen) {
			Transform thing = r.transform.parent ?? r.transform;
			Vector3 p = camera.transform.InverseTransformPoint(thing.position);
			double bearing = Math.Atan2(p.x, p.z) * 180 / Math.PI;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}  bearing {1:F0}  distance {2:F1}",
				thing.name, bearing, Vector3.Distance(camera.transform.position, thing.position)));
		}
	}
}
