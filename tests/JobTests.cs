/*
 * Checks the game's behaviour end to end by typing commands into Host.Command and reading back the
 * objects that Scenes keeps. Each test starts with Load, which clears PlayerPrefs, seeds
 * reputation or level when asked, sets Time.timeScale back to 1 and loads a scene, moving the
 * game's wolf to (500, 0, 500) before any frame runs. Tests then press buttons with Do, advance
 * time with "wait" in 1/30 s frames, and place prey with Spawn. The scene, Time and the
 * PlayerPrefs file are statics shared by every test, so Load must come first in each.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in keeps one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of shared/JOBS.md, then the rules the jobs rest on, through the scenes example/ builds.</summary>
public class JobTests
{
	/// <summary>
	/// Registering once is enough, because later loads look up the build code by name.
	/// </summary>
	static JobTests()
	{
		Scenes.Register();
	}

	static GameControllerScript Controller => Scenes.controller;
	static WolfScript Wolf => Scenes.wolf;

	/// <summary>Loads a scene with fresh PlayerPrefs; the game's wolf starts away from the animals spawned around the controller.</summary>
	static void Load(string scene, int reputation = -1, int level = -1)
	{
		// DeleteAll also rewrites the PlayerPrefs file, so nothing an earlier test earned carries
		// over. A value below 0 means the key is left unset.
		PlayerPrefs.DeleteAll();
		if (reputation >= 0)
		{
			PlayerPrefs.SetInt("reputation", reputation);
		}
		if (level >= 0)
		{
			PlayerPrefs.SetInt("level", level);
		}
		Time.timeScale = 1f;
		SceneManager.LoadScene(scene, LoadSceneMode.Single);
		if (scene == Scenes.Game)
		{
			Wolf.transform.position = new Vector3(500, 0, 500);
		}
	}

	static string Do(string command) => Host.Command(command);

	static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>A copy of the prefab ahead of the wolf, given the wolf and the controller as addAnimals gives them.</summary>
	static T Spawn<T>(GameObject prefab, float ahead) where T : MonoBehaviour
	{
		// The wolf starts with heading 0, facing +z, so a positive ahead puts the copy in front of
		// it. A copy within 2 units is in contact on the next frame.
		GameObject animal = UnityEngine.Object.Instantiate(prefab, Wolf.transform.position + new Vector3(0, 0, ahead), Quaternion.identity);
		dynamic script = animal.GetComponent<T>();
		script.enemy = Controller.wolf;
		script.gameController = Controller.gameObject;
		return animal.GetComponent<T>();
	}

	static float Distance(Component a) => Vector3.Distance(a.transform.position, Wolf.transform.position);
	static string Clip(Component a) => a.GetComponent<Animation>().clip;

	[Fact]
	public void PlayFromTheMenuLoadsTheGameScene()
	{
		Load(Scenes.Menu);
		MainMenuScript menu = Scenes.mainMenu;
		Do("play");
		Assert.Equal(Scenes.Game, Scenes.current);
		Assert.True(menu == null);
	}

	[Fact]
	public void RateUsOpensTheStorePage()
	{
		Load(Scenes.Menu);
		Assert.Contains("market://details?id=com.sydefen.lifeofwolf", Output(() => Do("rate")));
	}

	[Fact]
	public void MenuWolfRestoresTimeAndWalksForward()
	{
		Load(Scenes.Menu);
		Time.timeScale = 0;
		Do("wait 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.InRange(Scenes.menuWolf.transform.position.z, 0.95f, 2f);
		Assert.Equal("walk", Clip(Scenes.menuWolf.transform));
	}

	[Fact]
	public void GameStartShowsLoadingThenTheControls()
	{
		// Timeline: after 0.1 s the ad request has been printed. At 6.6 s the loading panel is
		// still up and the controls are hidden; by 7.1 s both have changed, which is why later
		// tests wait 7.1 s before pressing controls.
		Load(Scenes.Game, reputation: 250, level: 2);
		Time.timeScale = 0;
		Assert.Contains("an ad was asked for", Output(() => Do("wait 0.1")));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(250, Controller.currentReputation);
		Assert.Equal(2, Controller.level);
		Assert.False(Controller.gameOverPanel.activeSelf);
		Assert.Contains("panels loadingPanel | tools hidden", Do("wait 6.5"));
		Assert.Contains("panels none | tools shown", Do("wait 0.5"));
	}

	[Fact]
	public void SpawningTopsUpWithinTheLevelsTiersWhileTheWolfLives()
	{
		Load(Scenes.Game, level: 3);
		Do("wait 0.1");
		GameObject[] animals = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(o => o.name.EndsWith("(Clone)")).ToArray();
		// Level 3 fills to 41 animals in the first 0.1 s. Each one lies within 70 units of the
		// controller horizontally and is wired to the wolf and the controller.
		Assert.Equal(41, Controller.animalCount);
		Assert.Equal(41, animals.Length);
		foreach (GameObject animal in animals)
		{
			Assert.Contains(animal.name, new[] { "rabbit(Clone)", "sheep(Clone)", "zebra(Clone)", "stag(Clone)" });
			Vector3 offset = animal.transform.position - Controller.transform.position;
			Assert.True(new Vector3(offset.x, 0, offset.z).magnitude <= 70);
			dynamic prey = Host.Prey.Select(animal.GetComponent).First(c => c != null);
			Assert.Same(Controller.wolf, prey.enemy);
			Assert.Same(Controller.gameObject, prey.gameController);
		}
		// With the count lowered to 30, no animals come while the wolf's health is 0; once health
		// is 100 again, 5 s tops the count back up to 41.
		Controller.animalCount = 30;
		Wolf.health = 0;
		Do("wait 5");
		Assert.Equal(30, Controller.animalCount);
		Wolf.health = 100;
		Do("wait 5");
		Assert.Equal(41, Controller.animalCount);
	}

	[Fact]
	public void WolfWalksAndTurnsWithTheJoystick()
	{
		Load(Scenes.Game);
		Do("wait 7.1");
		Do("axis 1 0");
		Do("wait 1");
		// Thirty frames of walking move the wolf 3 to 3.2 units, about 3 units a second.
		Assert.InRange(Wolf.transform.position.z - 500, 3f, 3.2f);
		Assert.Equal("walk", Clip(Wolf));
		Do("axis 0 1");
		Do("wait 1");
		// forward.x is the sine of the heading, so 0.25 to 0.28 means the wolf turned roughly 14.5
		// to 16.3 degrees in one second.
		Assert.InRange(Wolf.transform.forward.x, 0.25f, 0.28f);
		Do("axis 0 0");
		Assert.Equal("idle", Clip(Wolf));
	}

	[Fact]
	public void RunTogglesTheButtonAndDoublesTheSpeed()
	{
		Load(Scenes.Game);
		Do("wait 7.1");
		Do("run");
		Assert.Same(Wolf.images[1], Wolf.runButton.GetComponent<UnityEngine.UI.Image>().sprite);
		Do("axis 1 0");
		Do("wait 1");
		// Running covers 6 to 6.4 units in the same second, twice the walking distance.
		Assert.InRange(Wolf.transform.position.z - 500, 6f, 6.4f);
		Assert.Equal("run", Clip(Wolf));
		Do("run");
		Assert.Same(Wolf.images[0], Wolf.runButton.GetComponent<UnityEngine.UI.Image>().sprite);
	}

	[Fact]
	public void FlyLiftsAndBobsTheWolfAndFlyAgainLands()
	{
		Load(Scenes.Game);
		Do("wait 7.1");
		Do("fly");
		Assert.True(Wolf.wing1.GetComponent<Animator>().GetBool("flying") && Wolf.wing2.GetComponent<Animator>().GetBool("flying"));
		Assert.False(Wolf.GetComponent<Rigidbody>().useGravity);
		Do("wait 1.5");
		Assert.InRange(Wolf.transform.position.y, 5.9f, 6.6f);
		Do("fly");
		Assert.False(Wolf.wing1.GetComponent<Animator>().GetBool("flying") || Wolf.wing2.GetComponent<Animator>().GetBool("flying"));
		Do("wait 2");
		Assert.Equal(0f, Wolf.transform.position.y);
	}

	[Fact]
	public void BiteHitsTheEnemyEveryThreeSecondsUntilReleased()
	{
		Load(Scenes.Game, level: 2);
		Do("wait 7.1");
		// Pressed with no enemy, the chain goes on and bites the next contact.
		Do("bite");
		// At 1.5 units ahead the stag is inside the 2-unit contact distance, so it meets the wolf
		// in the next frame.
		StagScript stag = Spawn<StagScript>(Controller.stag, 1.5f);
		Do("wait 1.1");
		Assert.Same(stag.gameObject, Wolf.enemy);
		Assert.Equal(300, stag.health);
		Do("wait 2");
		// The stag still has 300 health 1.1 s after the first press and has lost 10 by 3.1 s.
		Assert.Equal(290, stag.health);
		// Pressed again within 3 s of release, the old chain's pending bite must not run too.
		Do("release");
		Do("bite");
		// A second press must not start a second chain.
		Do("bite");
		// With the stag already the enemy, a new press bites at once, so 290 becomes 280 without
		// waiting.
		Assert.Equal(280, stag.health);
		Assert.True(Wolf.blood.activeSelf);
		Assert.Equal("bite", Clip(Wolf));
		Do("wait 3");
		Assert.Equal(270, stag.health);
		Do("axis 1 0");
		Do("wait 0.5");
		Assert.InRange(Wolf.transform.position.z - 500, 2f, 2.2f);
		Do("release");
		Assert.False(Wolf.blood.activeSelf);
		Do("wait 3");
		Assert.Equal(270, stag.health);
	}

	[Fact]
	public void FleeingPreyRunsFromTheWolfAndCalmsDownAfterTenSeconds()
	{
		Load(Scenes.Game);
		RabbitScript rabbit = Spawn<RabbitScript>(Controller.rabbit, -1f);
		Do("wait 0.1");
		Assert.Same(rabbit.gameObject, Wolf.enemy);
		Assert.Equal("run", Clip(rabbit));
		Do("wait 1");
		Assert.True(Wolf.enemy == null);
		Assert.True(Distance(rabbit) > 5);
		Do("wait 10");
		Assert.False(rabbit.isThreatened);
		Assert.Contains(Clip(rabbit), new[] { "idle1", "idle2" });
	}

	[Fact]
	public void FightingPreyWalksAtTheWolfStrikesItAndStopsWhenParted()
	{
		Load(Scenes.Game, level: 2);
		StagScript stag = Spawn<StagScript>(Controller.stag, 6f);
		Do("wait 1");
		// Starting 6 units ahead and ending near 5 after one second means the stag walks about 1
		// unit a second toward the wolf, facing -z.
		Assert.InRange(Distance(stag), 4.9f, 5.1f);
		Assert.Equal("walk", Clip(stag));
		Assert.True(stag.transform.forward.z < -0.99f);
		Do("wait 4.5");
		// At level 2 the wolf starts with 200 health. It is down to 180 by 5.5 s and to 160 by 7
		// s.
		Assert.Equal(180, Wolf.health);
		Assert.Same(stag.gameObject, Wolf.enemy);
		Do("wait 1.5");
		Assert.Equal(160, Wolf.health);
		Wolf.transform.position = new Vector3(500, 0, 450);
		Do("wait 3");
		Assert.Equal(160, Wolf.health);
		Assert.True(Wolf.enemy == null);
	}

	[Fact]
	public void KilledPreyPlaysDeathPaysAndIsRemovedTenSecondsLater()
	{
		Load(Scenes.Game);
		Do("wait 0.1");
		int count = Controller.animalCount;
		ZeebraScript zebra = Spawn<ZeebraScript>(Controller.zebra, 30f);
		zebra.health = -1;
		Do("wait 0.1");
		Assert.Equal("death", Clip(zebra));
		Assert.Equal(40, PlayerPrefs.GetInt("reputation", 0));
		Assert.Equal(count - 1, Controller.animalCount);
		Do("wait 9.8");
		Assert.True(zebra != null);
		Do("wait 0.2");
		// Removal comes 10 s after death: at 9.9 s the zebra is still there, and at 10.1 s it
		// compares equal to null.
		Assert.True(zebra == null);
	}

	[Fact]
	public void CrossingAThresholdLevelsUpSavesAndRefillsTheWolf()
	{
		Load(Scenes.Game, reputation: 90);
		Assert.StartsWith("(90 of 100) Level - 1 |", Do("wait 0.1"));
		PlayerPrefs.SetInt("reputation", 120);
		Do("wait 0.1");
		Assert.Equal(2, PlayerPrefs.GetInt("level", 1));
		Assert.Equal(200, Wolf.health);
		Assert.Equal(10, Wolf.hitPower);
		// 120 crosses the threshold of 100, so level 2 is saved, the wolf is refilled to 200 with
		// hit power 10, and the label moves on to 500.
		Assert.Equal("(120 of 500) Level - 2", Controller.scoreText.text);
	}

	[Fact]
	public void PowerBarsFollowTheWolfAndItsEnemyUntilTheEnemyIsGone()
	{
		Load(Scenes.Game, level: 2);
		Do("wait 0.1");
		Wolf.health = 100;
		Do("wait 0.1");
		Assert.Equal(0.5f, Controller.wolfPowerBar.value);
		// The wolf bar is health over 200 at level 2, so 100 gives 0.5. With no enemy the enemy
		// bar stays full, and later 150 of the stag's 300 gives 0.5.
		Assert.Equal(1f, Controller.enemyPowerBar.value);
		StagScript stag = Spawn<StagScript>(Controller.stag, 1.5f);
		Do("wait 1.1");
		stag.health = 150;
		Do("wait 0.1");
		Assert.Equal(0.5f, Controller.enemyPowerBar.value);
		Assert.Equal(Wolf.health / 200f, Controller.wolfPowerBar.value);
		stag.health = -1;
		Do("wait 10.1");
		Assert.Equal(1f, Controller.enemyPowerBar.value);
	}

	[Fact]
	public void PauseFreezesTheGameAndResumeUndoesIt()
	{
		Load(Scenes.Game);
		Do("wait 7.1");
		Do("axis 1 0");
		Controller.animalCount = 0;
		Assert.Contains("panels pausePanel | tools hidden", Do("pause"));
		// With timeScale at 0 every frame's deltaTime is 0 and Time.time stands still, so no timer
		// falls due while paused.
		Assert.Equal(0f, Time.timeScale);
		Vector3 at = Wolf.transform.position;
		Assert.StartsWith("hidden: axis", Do("axis 0 1"));
		Do("wait 6");
		Assert.Equal(at, Wolf.transform.position);
		Assert.Equal(0, Controller.animalCount);
		Assert.Contains("panels none | tools shown", Do("resume"));
		Assert.Equal(1f, Time.timeScale);
		Do("wait 5");
		Assert.True(Wolf.transform.position.z > at.z + 10);
		// After resuming, the forward axis still held carries the wolf over 10 units in 5 s, and
		// spawning refills the count to 37.
		Assert.Equal(37, Controller.animalCount);
	}

	[Fact]
	public void WolfDeathShowsGameOverTakesReputationAboveHundredAndStopsSpawning()
	{
		foreach ((int before, int after) in new[] { (150, 60), (100, 100) })
		{
			Load(Scenes.Game, reputation: before);
			Do("wait 1");
			Wolf.health = -1;
			Controller.animalCount = 0;
			Assert.Contains("panels gameOverPanel | tools hidden", Do("wait 7"));
			Assert.Equal(after, PlayerPrefs.GetInt("reputation", 0));
			Assert.Equal("death", Clip(Wolf));
			Assert.Equal(0, Controller.animalCount);
		}
	}

	[Fact]
	public void RestartReloadsTheGameAndMenuLoadsTheMenu()
	{
		Load(Scenes.Game);
		Do("wait 7.1");
		Do("pause");
		GameControllerScript before = Controller;
		Assert.Contains("panels loadingPanel | tools hidden", Do("restart"));
		Assert.True(before == null);
		Assert.Equal(1f, Time.timeScale);
		Do("wait 7.1");
		Do("pause");
		Do("menu");
		Assert.Equal(Scenes.Menu, Scenes.current);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void FrameRateDisplaysWriteTheirTextsAndClearUp()
	{
		Load(Scenes.Game);
		Do("wait 2.1");
		// Each frame advances realtimeSinceStartup by 1/30 s, so the counter reads 30, give or
		// take 0.1.
		Assert.InRange(float.Parse(Scenes.frameRate.text), 29.9f, 30.1f);
		GameObject display = UnityEngine.Object.FindObjectsOfType<GameObject>().Single(o => o.name == "FPS Display");
		// At 30 frames a second a frame lasts about 33.3 ms, hence the 3x.x ms part.
		Assert.Matches(@"^3\d\.\dms (29\.9\d|30\.0\d)FPS$", display.GetComponent<GUIText>().text);
		Assert.Equal(HideFlags.HideAndDontSave, display.hideFlags);
		UnityEngine.Object.FindObjectsOfType<GameObject>().Single(o => o.name == "ShowFps").GetComponent<ShowFps>().enabled = false;
		// No frame ran after disabling, so the display must already have been removed by the
		// OnDisable that the enabled setter calls.
		Assert.True(display == null);
		FrameRateCounter bare = new GameObject("bare", typeof(FrameRateCounter)).GetComponent<FrameRateCounter>();
		Assert.Contains("FramesPerSecond needs a GUIText component!", Output(() => Do("wait 0.1")));
		Assert.False(bare.enabled);
	}

	[Fact]
	public void ScoreLabelShowsTheNextThresholdAtEachLevel()
	{
		Load(Scenes.Game);
		// The next thresholds by level are 100, 500, 1000, 5000, 10000, 30000 and 100000. Reaching
		// one exactly already moves the wolf up a level.
		foreach ((int reputation, int level, int next) in new[] { (99, 1, 100), (100, 2, 500), (499, 2, 500), (500, 3, 1000), (1000, 4, 5000), (5000, 5, 10000), (10000, 6, 30000), (30000, 7, 100000) })
		{
			PlayerPrefs.SetInt("reputation", reputation);
			Do("wait 0.1");
			Assert.Equal("(" + reputation + " of " + next + ") Level - " + level, Controller.scoreText.text);
		}
		// Two thresholds crossed in one frame give one level.
		Load(Scenes.Game, reputation: 50);
		Do("wait 0.1");
		PlayerPrefs.SetInt("reputation", 600);
		Do("wait 0.1");
		Assert.Equal(2, Controller.level);
	}

	[Fact]
	public void PreyDiesOnlyBelowZeroAndPaysItsRewardOnce()
	{
		Load(Scenes.Game);
		Do("wait 0.1");
		(GameObject prefab, Type script, int reward)[] kinds =
		{
			(Controller.rabbit, typeof(RabbitScript), 20), (Controller.zebra, typeof(ZeebraScript), 40), (Controller.stag, typeof(StagScript), 80),
			(Controller.rhinoceros, typeof(RHINOCEROSScript), 320), (Controller.lion, typeof(LionScript), 160), (Controller.elephant, typeof(ElephantScript), 600),
		};
		for (int i = 0; i < kinds.Length; i++)
		{
			dynamic prey = Spawn<MonoBehaviour>(kinds[i].prefab, 30 * (i + 1)).GetComponent(kinds[i].script);
			int reputation = PlayerPrefs.GetInt("reputation", 0);
			int count = Controller.animalCount;
			prey.health = 0;
			Do("wait 0.1");
			Assert.False(prey.isDead);
			prey.health = -1;
			Do("wait 0.5");
			Assert.True(prey.isDead);
			// After 15 frames of death the reputation has grown by exactly one reward, so the
			// reward is paid once.
			Assert.Equal(reputation + kinds[i].reward, PlayerPrefs.GetInt("reputation", 0));
			Assert.Equal(count - 1, Controller.animalCount);
		}
	}

	[Fact]
	public void EachFighterStrikesForItsDamageAndTakesTheWolfAsItsScriptSays()
	{
		// The prefab is fetched through a Func because Load rebuilds the controller each round; a
		// prefab read before Load would already be removed.
		foreach ((Func<GameObject> prefab, Type script, int damage, bool enemyOnContact) in new (Func<GameObject>, Type, int, bool)[]
		{
			(() => Controller.rhinoceros, typeof(RHINOCEROSScript), 90, true), (() => Controller.lion, typeof(LionScript), 50, false), (() => Controller.elephant, typeof(ElephantScript), 100, true),
		})
		{
			Load(Scenes.Game, level: 2);
			Component fighter = Spawn<MonoBehaviour>(prefab(), 1.5f).GetComponent(script);
			Do("wait 0.1");
			// The rhinoceros and the elephant take the wolf as enemy on first contact; the lion
			// does so only later.
			Assert.Equal(enemyOnContact, Wolf.enemy == fighter.gameObject);
			Do("wait 1");
			// From 200, the wolf's health falls by the kind's damage, to 110, 150 and 100.
			Assert.Equal(200 - damage, Wolf.health);
			Assert.Same(fighter.gameObject, Wolf.enemy);
		}
	}
}
