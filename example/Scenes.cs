// The host's part of the two scenes: the objects the editor's scenes would hold, with the fields
// the inspector would fill, built in code and registered under the names the scripts load.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The host and the tests compare Scenes.current against these names, and LoadScene looks up
	/// the build code by them.
	/// </summary>
	public const string Menu = "MenuScene";
	public const string Game = "lifeofwolf";

	/// <summary>
	/// The build code sets this, so it names the scene loaded last. Fields of the other scene then
	/// still point at its removed objects, which compare equal to null.
	/// </summary>
	public static string current;
	public static MainMenuScript mainMenu;
	public static GameObject menuWolf;
	public static GameControllerScript controller;
	public static WolfScript wolf;
	/// <summary>
	/// These are bare objects named "tool"; Host.Shows reads only whether each is active and not
	/// scaled to zero width.
	/// </summary>
	public static GameObject joystick;
	public static GameObject biteButton;
	public static GameObject flyButton;
	public static GameObject pauseButton;
	public static GUIText frameRate;

	public static void Register()
	{
		SceneManager.AddScene(Menu, BuildMenu);
		SceneManager.AddScene(Game, BuildGame);
	}

	static void BuildMenu()
	{
		current = Menu;
		mainMenu = new GameObject("MainMenu").AddComponent<MainMenuScript>();
		menuWolf = new GameObject("MenuWolf", typeof(MenuWolfScript), typeof(Animation));
	}

	static void BuildGame()
	{
		current = Game;
		controller = new GameObject("GameController", typeof(GameControllerScript), typeof(AdsManager)).GetComponent<GameControllerScript>();
		controller.wolf = new GameObject("STANDARD_WOLF", typeof(WolfScript), typeof(Animation), typeof(Rigidbody));
		wolf = controller.wolf.GetComponent<WolfScript>();
		wolf.blood = new GameObject("blood");
		wolf.wing1 = new GameObject("wing1", typeof(Animator));
		wolf.wing2 = new GameObject("wing2", typeof(Animator));
		joystick = new GameObject("tool");
		biteButton = new GameObject("tool");
		flyButton = new GameObject("tool");
		pauseButton = new GameObject("tool");
		wolf.runButton = new GameObject("tool", typeof(Image));
		// Sprite 0 is the walk picture the run button starts with; the tests expect "run" to swap
		// in sprite 1 and then back.
		wolf.images = new Sprite[] { new Sprite { name = "walk" }, new Sprite { name = "run" } };
		wolf.runButton.GetComponent<Image>().sprite = wolf.images[0];
		controller.wolfPowerBar = new GameObject("wolfPowerBar", typeof(Slider)).GetComponent<Slider>();
		controller.enemyPowerBar = new GameObject("enemyPowerBar", typeof(Slider)).GetComponent<Slider>();
		controller.scoreText = new GameObject("scoreText", typeof(Text)).GetComponent<Text>();
		controller.toolsPanel = new GameObject("toolsPanel");
		controller.pausePanel = new GameObject("pausePanel");
		// Only the pause panel starts hidden; the loading and game-over panels start active.
		controller.pausePanel.SetActive(false);
		controller.gameOverPanel = new GameObject("gameOverPanel");
		controller.loadingPanel = new GameObject("loadingPanel");
		controller.rabbit = Prefab("rabbit", typeof(RabbitScript));
		// The sheep prefab carries RabbitScript, so Host.Look and the tests treat sheep as
		// rabbits.
		controller.sheep = Prefab("sheep", typeof(RabbitScript));
		controller.zebra = Prefab("zebra", typeof(ZeebraScript));
		controller.stag = Prefab("stag", typeof(StagScript));
		controller.rhinoceros = Prefab("rhinoceros", typeof(RHINOCEROSScript));
		controller.lion = Prefab("lion", typeof(LionScript));
		controller.elephant = Prefab("elephant", typeof(ElephantScript));
		// Host.Screen prints this GUIText as the frame rate.
		frameRate = new GameObject("FrameRate", typeof(GUIText), typeof(FrameRateCounter)).GetComponent<GUIText>();
		new GameObject("ShowFps", typeof(ShowFps));
	}

	static GameObject Prefab(string name, Type script)
	{
		GameObject prefab = new GameObject(name, script, typeof(Animation), typeof(Rigidbody));
		// Prefabs stay inactive, so they run no scripts, take no part in contacts or gravity, and
		// are not found by searches. Instantiate's copies start active.
		prefab.SetActive(false);
		return prefab;
	}
}
