/*
 * Drives the game in process: the static constructor points PlayerPrefs at a temp file and
 * registers the scenes, FirstRun wipes that file, and NewProgram resets Controller's statics,
 * sends all output to a fresh buffer and boots MenuScene. Do feeds commands to Program.Execute,
 * and Hunter aims and fires through the same commands. Engine and Controller state is static and
 * shared, so the assembly attribute turns off parallel tests.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, on a first run: PlayerPrefs in a file of the tests' own, and
// Controller's statics as a new program has them.
public static class Harness
{
	public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "hunting-tests-prefs.txt");
	static StringWriter output;

	static Harness()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
		Scenes.Register();
	}

	public static void FirstRun()
	{
		// A fixed seed makes each first run draw the same random numbers.
		UnityEngine.Random.seed = 1;
		File.Delete(PrefsFile);
		NewProgram();
	}

	public static void NewProgram()
	{
		// isInitialized is private, so it is cleared by reflection.
		typeof(Controller).GetField("isInitialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Controller.shouldSwitchToUpgrades = false;
		// Engine.Output and Console share one writer, so Debug.Log lines and console writes land
		// in the one buffer that Output and Do read.
		output = new StringWriter();
		Engine.Output = output;
		Console.SetOut(output);
		Engine.Errors.Clear();
		Engine.Boot("MenuScene");
	}

	public static string Output { get { return output.ToString(); } }

	public static string Do(params string[] commands)
	{
		// If the buffer holds 120 characters before and the commands add 40, only those 40 come
		// back.
		int start = output.ToString().Length;
		foreach (string command in commands) Program.Execute(command);
		return output.ToString().Substring(start);
	}

	public static GameObject Find(string path)
	{
		foreach (Transform t in Engine.All<Transform>())
			if (Program.PathOf(t) == path) return t.gameObject;
		return null;
	}

	public static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
	public static string SpriteName(string path) { return Find(path).GetComponent<UISprite>().spriteName; }
}

// Aiming and shooting as a player does, with the mouse and the attack button.
public static class Hunter
{
	public static KTEnemy[] Animals() { return System.Linq.Enumerable.ToArray(Engine.All<KTEnemy>()); }

	// The nearest live animal, which nothing stands in front of.
	public static KTEnemy Nearest()
	{
		Vector3 eye = GameController.SharedController().player.transform.position;
		// Dead animals get a distance of 1e9 so they sort last; First throws when there are no
		// animals at all.
		return System.Linq.Enumerable.First(System.Linq.Enumerable.OrderBy(Animals(), a => IsDead(a) ? 1e9f : Vector3.Distance(a.transform.position, eye)));
	}

	public static float Bearing(Component thing)
	{
		Vector3 p = Camera.main.transform.InverseTransformPoint(thing.GetComponent<Collider>().bounds.center);
		// Angle in degrees from the camera's forward to the collider's centre, positive to the
		// right: a point at (1, 0, 1) in camera space gives 45.
		return (float)(Math.Atan2(p.x, p.z) * 180 / Math.PI);
	}

	public static void AimAt(KTEnemy animal)
	{
		// Each step moves the mouse by a fifteenth of the bearing, 30 degrees giving "mouse 2 0",
		// for at most ten steps or until within 0.2 degrees; the invariant culture keeps a point
		// as the decimal mark.
		for (int i = 0; i < 10 && Math.Abs(Bearing(animal)) > 0.2f; i++)
			Harness.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "mouse {0} 0", Bearing(animal) / 15));
	}

	public static bool IsDead(KTEnemy animal) { return !animal.energyBar.gameObject.activeSelf; }

	public static int Kill(KTEnemy animal)
	{
		int shots = 0;
		while (!IsDead(animal) && shots < 10) {
			AimAt(animal);
			Harness.Do("click Attack");
			shots++;
		}
		return shots;
	}

	public static float Stamina() { return Harness.Find("HUD/Stamina").GetComponent<UISlider>().value; }
}
