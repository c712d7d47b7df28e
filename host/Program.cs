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
			UIButton button = Engine.All<UIButton>().FirstOrDefault(b => b.name == argument && OnScreen(b));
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

	// On the screen: within half a screen of its centre.
	static bool OnScreen(Component widget)
	{
		return Math.Abs(widget.transform.position.x) < Scenes.ScreenWidth / 2;
	}

	// Each active label's text, sprite's name and slider's value on the screen.
	static void Screen()
	{
		Console.WriteLine("[" + Application.loadedLevelName + "]");
		foreach (Component widget in Engine.All<Component>().Where(OnScreen)) {
			if (widget is UILabel) Console.WriteLine(PathOf(widget.transform) + ": " + ((UILabel)widget).text);
			if (widget is UISprite) Console.WriteLine(PathOf(widget.transform) + " [" + ((UISprite)widget).spriteName + "]");
			if (widget is UISlider) Console.WriteLine(PathOf(widget.transform) + ": " + ((UISlider)widget).value.ToString("F2", CultureInfo.InvariantCulture));
		}
	}

	// What the main camera sees, with its bearing (degrees right of straight ahead), distance and
	// an animal's health bar while it shows.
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
			KTEnemy animal = thing.GetComponent<KTEnemy>();
			string health = string.Empty;
			if (animal != null && animal.energyBar.gameObject.activeSelf) {
				EnergyBar bar = animal.energyBar;
				bool red = bar.GetComponent<EnergyBarToolkit.FilledRenderer3D>().textureBarColor == Color.red;
				health = "  health " + bar.valueCurrent + "/" + bar.valueMax + (red ? " red" : " green");
			}
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}  bearing {1:F0}  distance {2:F1}{3}",
				thing.name, bearing, Vector3.Distance(camera.transform.position, thing.position), health));
		}
	}
}
