/*
 * Drives a scripted run of the game from typed lines. The constructor resets EngineHost, registers
 * the scenes and loads scene 0, and Run then hands each line to Do until the input ends or the run
 * has ended. Do echoes a line, maps its first word to a button press, Escape, a tilt or a touch on
 * EngineHost, and then advances one 1/30 s frame through Step; wait, screen, pause, resume and
 * quit return without that frame. Every entry point shares the Ended flag, so once Quit sets it,
 * later lines and frames do nothing. FindButton and Screen read the live object tree: the first
 * picks the front-most matching button, and the second prints the visible panels, texts and
 * buttons and the sounds playing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine player's part: loads the scenes, runs frames of 1/30 s and turns typed lines into the
/// player's taps, keys and tilts.
/// </summary>
public class Player
{
	/// <summary>
	/// Each Step advances the engine by this much, and wait counts its seconds in whole frames of
	/// it.
	/// </summary>
	public const float Frame = 1f / 30;
	public bool Ended { get; private set; }

	/// <summary>Starts a fresh run at scene 0.</summary>
	public Player()
	{
		EngineHost.Reset();
		Scenes.Register();
		EngineHost.LoadScene(0);
	}

	/// <summary>Plays every line; the end of the input quits the same way as "quit".</summary>
	public void Run(TextReader input)
	{
		string line;
		while (!Ended && (line = input.ReadLine()) != null) Do(line);
		Quit();
	}

	public void Do(string line)
	{
		line = line.Trim();
		if (Ended || line.Length == 0 || line.StartsWith("#")) return;
		Console.WriteLine("> " + line);
		// Only the first space splits, so "tap Play Again" gives the word tap and the button name
		// "Play Again".
		string[] words = line.Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "tap": Press(arg, true, true); break;
			case "hold": Press(arg, true, false); break;
			case "release": Press(arg, false, true); break;
			case "back": EngineHost.PressKey(KeyCode.Escape); break;
			// Number throws on a missing or non-numeric argument, and neither Do nor Run catches
			// it.
			case "tilt": EngineHost.Tilt(Number(arg)); break;
			case "touch":
				string[] xy = arg.Split(' ');
				EngineHost.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(Number(xy[0]), Number(xy[1])) });
				break;
			case "drag":
				// "drag 20" sets a moving touch at (660, 400) with a delta of (20, 0), so the
				// offset is applied from x = 640.
				EngineHost.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(640 + Number(arg), 400), deltaPosition = new Vector2(Number(arg), 0) });
				break;
			// These return before Step, so they take no extra frame; wait runs its own frames
			// instead.
			case "wait": Wait(Number(arg)); return;
			case "screen": Console.Write(Screen()); return;
			case "pause": EngineHost.Pause(true); return;
			case "resume": EngineHost.Pause(false); return;
			case "quit": Quit(); return;
			default: Console.WriteLine("unknown line: " + line); return;
		}
		// Only input words reach this point, and each gets exactly one frame so its effect is
		// processed before the next line.
		Step();
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under any machine locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	void Step()
	{
		EngineHost.Step(Frame);
		if (EngineHost.QuitRequested) Quit();
	}

	public void Wait(float seconds)
	{
		// "wait 1" runs 30 frames, while "wait 0.01" runs none because 0.3 frames rounds to 0; the
		// loop also stops early once a frame ends the run.
		for (int i = 0; i < Math.Round(seconds / Frame) && !Ended; i++) Step();
	}

	public void Quit()
	{
		// Quit runs only once: the call after Run's loop and any later call return here.
		if (Ended) return;
		Ended = true;
		EngineHost.Quit();
	}

	/// <summary>Every live object in drawing order: a later one is drawn over an earlier one.</summary>
	static IEnumerable<GameObject> InOrder()
	{
		// Each root comes in EngineHost.Objects order, followed depth-first by its subtree, so a
		// child always comes after its parent.
		foreach (GameObject root in EngineHost.Objects)
			if (root.transform.parent == null)
				foreach (GameObject go in Below(root)) yield return go;
	}

	static IEnumerable<GameObject> Below(GameObject go)
	{
		yield return go;
		for (int i = 0; i < go.transform.childCount; i++)
			foreach (GameObject child in Below(go.transform.GetChild(i).gameObject)) yield return child;
	}

	/// <summary>The front-most active button of that name.</summary>
	public static Button FindButton(string name)
	{
		// The last match wins because a later object in InOrder is drawn on top; the result is
		// null when nothing matches.
		Button found = null;
		foreach (GameObject go in InOrder())
			if (go.name == name && go.activeInHierarchy && go.GetComponent<Button>() != null) found = go.GetComponent<Button>();
		return found;
	}

	void Press(string name, bool down, bool up)
	{
		Button button = FindButton(name);
		if (button == null)
		{
			Console.WriteLine("no button " + name + " on the screen");
			return;
		}
		EventTrigger trigger = button.GetComponent<EventTrigger>();
		// tap fires both the PointerDown and the PointerUp entries in the trigger's list order,
		// hold fires only PointerDown and release only PointerUp; a button without an EventTrigger
		// skips this step.
		foreach (EventTrigger.Entry entry in trigger == null ? new List<EventTrigger.Entry>() : trigger.triggers)
			if ((down && entry.eventID == EventTriggerType.PointerDown) || (up && entry.eventID == EventTriggerType.PointerUp)) entry.callback.Invoke(new BaseEventData());
		// hold ends here, so onClick runs only on tap or release; a button that can't be clicked
		// has still had its trigger entries run.
		if (!up) return;
		if (button.interactable && button.enabled) button.onClick.Invoke();
		else Console.WriteLine("button " + name + " can't be pressed");
	}

	/// <summary>Each active canvas panel front to back with its active texts and buttons, and the sounds playing.</summary>
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in EngineHost.Objects)
		{
			if (go.transform.parent != null || go.GetComponent<Canvas>() == null || !go.activeInHierarchy) continue;
			// Children are walked from last to first, so the front-most panel is printed first.
			for (int i = go.transform.childCount - 1; i >= 0; i--)
			{
				GameObject panel = go.transform.GetChild(i).gameObject;
				Graphic graphic = panel.GetComponent<Graphic>();
				if (!panel.activeInHierarchy || (graphic != null && !graphic.enabled)) continue;
				Text own = graphic as Text;
				// A panel that is itself a Text shows that text after its bracketed name.
				sb.Append("[" + panel.name + "]" + (own != null ? " \"" + own.text + "\"" : "") + "\n");
				Describe(panel, 1, sb);
			}
		}
		List<string> playing = new List<string>();
		foreach (GameObject go in EngineHost.Objects)
			foreach (AudioSource source in go.GetComponents<AudioSource>())
				if (go.activeInHierarchy && source.isPlaying && source.clip != null) playing.Add(source.clip.name);
		sb.Append("sounds: " + (playing.Count == 0 ? "none" : string.Join(", ", playing)) + "\n");
		return sb.ToString();
	}

	static void Describe(GameObject go, int depth, StringBuilder sb)
	{
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			if (!child.activeInHierarchy) continue;
			// Content under a button is indented one level deeper, so a button at depth 1 gets two
			// spaces and its label text gets four.
			int inner = depth;
			Text text = child.GetComponent<Text>();
			Button button = child.GetComponent<Button>();
			// Disabled and empty texts are skipped, and line breaks become " / " so that each text
			// stays on one printed line.
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
				sb.Append(new string(' ', depth * 2) + "\"" + text.text.Replace("\n", " / ") + "\"\n");
			if (button != null)
			{
				sb.Append(new string(' ', depth * 2) + "<" + child.name + ">" + (button.interactable ? "" : " (can't be pressed)") + "\n");
				inner++;
			}
			Describe(child, inner, sb);
		}
	}
}
