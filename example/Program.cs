// The start: opens the menu scene, turns typed commands into the screen's button presses, runs
// frames, and prints one line of what the screen shows after each command.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
	/// <summary>
	/// Each frame stands for 1/30 s, so "wait 2" runs 60 frames and every button press is followed
	/// by exactly one frame.
	/// </summary>
	const int FramesPerSecond = 30;
	/// <summary>
	/// Order matters: Look and the tests take an object's first component among these types, and an
	/// object with none of them is not treated as prey.
	/// </summary>
	public static readonly Type[] Prey = { typeof(RabbitScript), typeof(ZeebraScript), typeof(StagScript), typeof(RHINOCEROSScript), typeof(LionScript), typeof(ElephantScript) };

	public static void Main()
	{
		Scenes.Register();
		SceneManager.LoadScene(Scenes.Menu, LoadSceneMode.Single);
		Console.WriteLine(Screen());
		string line;
		// Reading stops at the end of input or at a line that is "quit" once trimmed.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.WriteLine(Command(line));
		}
	}

	/// <summary>Carries out one typed command and returns what the screen shows then.</summary>
	public static string Command(string line)
	{
		// Empty entries are dropped, so "  wait   2 " gives two words and a blank line just
		// reprints the screen.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return Screen();
		}
		// The invariant culture makes "wait 0.5" parse under any locale. A "wait" with a bad or
		// missing number falls through to Press, which has no "wait" and reports it as unknown.
		if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
		{
			Wait(seconds);
			return Screen();
		}
		if (words[0] == "look" && Scenes.current == Scenes.Game)
		{
			return Look() + Screen();
		}
		bool? shows = Press(words, out Action press);
		if (shows == null)
		{
			return "unknown command: " + line + Environment.NewLine + Screen();
		}
		if (shows == false)
		{
			return "hidden: " + words[0] + Environment.NewLine + Screen();
		}
		// A failing handler is reported on the console, yet the frame still runs and the screen is
		// still returned.
		try
		{
			press();
		}
		catch (Exception e)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
		}
		// This one frame lets Start, Update and any due timers react to the press before the
		// screen is read.
		Wait(1f / FramesPerSecond);
		return Screen();
	}

	public static void Wait(float seconds)
	{
		// The frame count is rounded: 0.1 s gives 3 frames, 7.1 s gives 213, and a wait under
		// about 1/60 s gives none.
		for (int i = 0; i < Math.Round(seconds * FramesPerSecond); i++)
		{
			SceneManager.RunFrame(1f / FramesPerSecond);
		}
	}

	/// <summary>The button a command presses: null when there is none here, else whether it shows.</summary>
	static bool? Press(string[] words, out Action press)
	{
		press = null;
		if (Scenes.current == Scenes.Menu)
		{
			if (words[0] == "play")
			{
				press = Scenes.mainMenu.play;
			}
			else if (words[0] == "rate")
			{
				press = Scenes.mainMenu.rateUs;
			}
			return press == null ? null : true;
		}
		GameControllerScript game = Scenes.controller;
		WolfScript wolf = Scenes.wolf;
		// Restart and menu are offered only while the pause or game-over panel is up; resume is
		// offered only while paused.
		bool panel = game.pausePanel.activeSelf || game.gameOverPanel.activeSelf;
		switch (words[0])
		{
			case "axis":
				// The first number is the vertical axis and the second the horizontal, so "axis 1
				// 0" pushes forward. A malformed axis command is reported as unknown, not as
				// hidden.
				if (words.Length != 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float v) || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float h))
				{
					return null;
				}
				press = () => { wolf.SetAxisV(v); wolf.SetAxisH(h); };
				return Shows(Scenes.joystick);
			case "run":
				press = wolf.run;
				return Shows(wolf.runButton);
			case "bite":
				press = wolf.bitEnemy;
				return Shows(Scenes.biteButton);
			case "release":
				press = wolf.endBiting;
				return Shows(Scenes.biteButton);
			case "fly":
				press = wolf.startUp;
				return Shows(Scenes.flyButton);
			case "pause":
				press = game.pause;
				return Shows(Scenes.pauseButton);
			case "resume":
				press = game.play;
				return game.pausePanel.activeSelf;
			case "restart":
				press = game.restart;
				return panel;
			case "menu":
				press = game.mainmenu;
				return panel;
		}
		return null;
	}

	static bool Shows(GameObject tool)
	{
		// A tool that is active but scaled to zero width counts as hidden.
		return tool.activeSelf && tool.transform.localScale.x != 0;
	}

	static string Look()
	{
		Vector3 at = Scenes.wolf.transform.position;
		string list = "";
		// Sorting by distance makes the list read nearest first. Only active objects are found, so
		// the inactive prefabs never show.
		foreach (GameObject animal in UnityEngine.Object.FindObjectsOfType<GameObject>().OrderBy(o => Vector3.Distance(o.transform.position, at)))
		{
			Component prey = Prey.Select(animal.GetComponent).FirstOrDefault(c => c != null);
			float distance = Vector3.Distance(animal.transform.position, at);
			// isDead and health are read through dynamic, so every type in Prey must have both.
			// The null check on prey comes first, so objects that are not prey are never probed.
			if (prey != null && distance <= 20 && !((dynamic)prey).isDead)
			{
				list += string.Format("  {0} at {1:F1}, health {2}, {3}", animal.name, distance, ((dynamic)prey).health, animal.GetComponent<Animation>().clip) + Environment.NewLine;
			}
		}
		return list == "" ? "  no animal within 20 units" + Environment.NewLine : list;
	}

	static string Screen()
	{
		if (Scenes.current == Scenes.Menu)
		{
			return string.Format("menu: buttons play, rate | wolf {0} {1}", Scenes.menuWolf.transform.position, Scenes.menuWolf.GetComponent<Animation>().clip);
		}
		GameControllerScript game = Scenes.controller;
		WolfScript wolf = Scenes.wolf;
		string panels = string.Join(",", new[] { game.loadingPanel, game.pausePanel, game.gameOverPanel }.Where(p => p.activeSelf).Select(p => p.name));
		GameObject fps = UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(o => o.name == "FPS Display");
		return string.Format("{0} | wolf bar {1:F2}, enemy bar {2:F2} | panels {3} | tools {4} | wolf {5} {6} health {7} | animals {8} | fps {9} / {10}",
			game.scoreText.text, game.wolfPowerBar.value, game.enemyPowerBar.value, panels == "" ? "none" : panels, Shows(Scenes.joystick) ? "shown" : "hidden",
			wolf.transform.position, wolf.GetComponent<Animation>().clip, wolf.health, game.animalCount, Scenes.frameRate.text, fps == null ? "" : fps.GetComponent<GUIText>().text);
	}
}
