using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps static state, so the tests play one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start's own scenes and input lines, each test on its own saved preferences,
/// with what the game and the stand-ins print kept for the test to read.
/// </summary>
public abstract class Play : IDisposable
{
	protected Player player;
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
	protected StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsFile);
		Console.SetOut(output);
		ResetGameStatics();
		player = new Player();
	}

	/// <summary>
	/// A new process starts the game's static fields (race state, HUD flags, events) at their defaults;
	/// runs in one test process have to set them back.
	/// </summary>
	static void ResetGameStatics()
	{
		foreach (Type type in typeof(GameManager).Assembly.GetTypes())
			if (typeof(MonoBehaviour).IsAssignableFrom(type) && !type.ContainsGenericParameters && (type.Namespace == null || type.Namespace == "ElvaVo"))
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
	}

	protected void Do(params string[] lines)
	{
		foreach (string line in lines) player.Do(line);
	}

	protected static string Screen { get { return Player.Screen(); } }
	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	protected static CarController Car { get { return Persistent<GameManager>.Instance.GetCarControllerInstance(); } }

	/// <summary>Quits this run and starts the next one on the same saved preferences.</summary>
	protected void Restart()
	{
		player.Quit();
		ResetGameStatics();
		player = new Player();
	}

	protected void Home() { Do("wait 3"); }

	/// <summary>From the start to a race on the Country road, up to GO.</summary>
	protected void Race(string mode = "oneWayModeBase")
	{
		Do("wait 3", "tap PlayButton", "tap SelectButton", "tap lsCountryLevelButton", "tap " + mode, "wait 2.5");
	}

	/// <summary>Plays frame by frame until done() holds or the seconds run out; true if it held.</summary>
	protected bool Until(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += Player.Frame) player.Wait(Player.Frame);
		return done();
	}

	/// <summary>Whether a live object of that name is active, images too (Screen shows only texts and buttons).</summary>
	protected static bool Shown(string name)
	{
		foreach (GameObject go in EngineHost.Objects)
			if (go.name == name && go.activeInHierarchy) return true;
		return false;
	}

	public void Dispose()
	{
		player.Quit();
		Console.SetOut(console);
		File.Delete(prefsFile);
		Assert.True(EngineHost.Exceptions == 0, "the game threw:\n" + output);
	}
}
