// The example host: does the Unity player's part. It loads "Main Scene", builds each scene as it loads, runs the
// frames and takes a player's commands from standard input, one a line:
//   hold KEY SECONDS | tap KEY | wait SECONDS | call OBJECT METHOD [ARG] | show OBJECT | quit
// After each command it prints the scene and, in a level, the player's position, health, power, hearts and coins.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Install();
		Host.LoadScene("Main Scene");
		Host.Frames();
		Console.WriteLine(Status());
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			if (words[0] == "quit") break;
			Console.WriteLine(Run(words) ?? Status());
		}
	}

	static float Seconds(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// Runs one command; returns a line saying what was wrong, or null when it ran.
	static string Run(string[] w)
	{
		try
		{
			switch (w[0])
			{
				case "hold": Host.Hold(Enum.Parse<KeyCode>(w[1]), Seconds(w[2])); return null;
				case "tap": Host.Tap(Enum.Parse<KeyCode>(w[1])); return null;
				case "wait": Host.Run(Seconds(w[1])); return null;
				case "call":
				case "show":
					var target = Scenes.Find(w[1]);
					if (target == null) return "no object named " + w[1];
					if (w[0] == "show") return Show(target);
					object arg = w.Length < 4 ? null
						: int.TryParse(w[3], out var i) ? i
						: float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : (object)w[3];
					if (!Host.Send(target, w[2], arg)) return w[1] + " has no method " + w[2];
					Host.Frames();
					return null;
				default: return "unknown command " + w[0];
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
		{
			return "cannot read: " + string.Join(" ", w);
		}
	}

	static string Show(GameObject g)
	{
		var text = g.GetComponent<Text>();
		return string.Format(CultureInfo.InvariantCulture, "{0}: {1} at {2}{3}", g.name, g.activeInHierarchy ? "active" : "inactive",
			g.transform.position, text == null ? "" : " text \"" + text.text + "\"" + (text.enabled ? "" : " (hidden)"));
	}

	static string Status()
	{
		var scene = SceneManager.GetActiveScene();
		var player = scene.buildIndex > 0 ? Scenes.Find("Player") : null;
		if (player == null) return "[" + scene.name + "] coins " + Library.GetCoins();
		return string.Format(CultureInfo.InvariantCulture, "[{0}] player {1} health {2} power {3} hearts {4} coins {5}",
			scene.name, player.transform.position, player.GetComponent<HealthManager>().currentHealth,
			player.GetComponent<PowerManager>().CurrentPower, Library.heart, Library.GetCoins());
	}
}
