// The host program: builds the scene, runs frames of 0.02 s, applies the input script's changes
// at their frames and prints what the screen shows at each `show`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each line of the script is `<frame> <input name> <value>` (P1_Horizontal -1..1, P1_Jump 1/0,
	/// ...) or `<frame> show`; blank lines and lines starting with # are skipped.
	/// </summary>
	public static int Main(string[] args)
	{
		if (args.Length != 1) {
			Console.Error.WriteLine("usage: dotnet run --project example -- <input script>");
			return 2;
		}
		List<string[]> changes = new List<string[]>();
		int lastFrame = 0;
		foreach (string line in File.ReadAllLines(args[0])) {
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) {
				continue;
			}
			int frame;
			if (!int.TryParse(words[0], out frame) || !(words.Length == 3 || (words.Length == 2 && words[1] == "show"))) {
				Console.Error.WriteLine("bad line: " + line);
				return 2;
			}
			changes.Add(words);
			lastFrame = Math.Max(lastFrame, frame);
		}

		Scene.Build();
		for (int frame = 1; frame <= lastFrame; frame++) {
			bool show = false;
			foreach (string[] change in changes) {
				if (int.Parse(change[0]) != frame) {
					continue;
				}
				if (change[1] == "show") {
					show = true;
				} else {
					Apply(change[1], float.Parse(change[2], CultureInfo.InvariantCulture));
				}
			}
			World.Step();
			if (show) {
				Show(frame);
			}
		}
		return 0;
	}

	public static void Apply(string inputName, float value)
	{
		if (inputName.EndsWith("_Horizontal") || inputName.EndsWith("_Vertical")) {
			Input.SetAxis(inputName, value);
		} else {
			Input.SetButton(inputName, value != 0f);
		}
	}

	static void Show(int frame)
	{
		Console.WriteLine("--- frame {0} ({1:F2} s) ---", frame, Time.time);
		foreach (GUIText text in UnityEngine.Object.FindObjectsOfType<GUIText>()) {
			if (text.enabled) {
				Console.WriteLine("  text  {0} at ({1:F2}, {2:F2}): {3}", text.name, text.transform.position.x,
					text.transform.position.y, text.text.Replace("\n", " "));
			}
		}
		Camera camera = Camera.main;
		Console.WriteLine("  camera at {0} size {1:F2}", camera.transform.position, camera.orthographicSize);
		foreach (Player player in Helpers.GetPlayers()) {
			SpriteRenderer sprite = player.GetComponent<SpriteRenderer>();
			Console.WriteLine("  {0} at {1} team {2} colour {3} sprite {4}", player.name, player.transform.position,
				player.teamState.shortName, sprite.color, sprite.sprite == null ? "-" : sprite.sprite.name);
		}
		Goal goal = Helpers.GetGoal();
		if (goal != null) {
			Console.WriteLine("  gem at {0} owner {1} colour {2} size {3:F2} worth {4}", goal.transform.position,
				goal.owner == null ? "none" : goal.owner.name, goal.GetComponent<SpriteRenderer>().color,
				goal.transform.localScale.x, goal.worth);
		}
	}
}
