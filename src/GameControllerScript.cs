/*
 * Runs a game round. It spawns prey around its own position every 5 seconds, turns the saved
 * reputation into a level, drives the wolf and enemy health sliders, and shows the pause, loading
 * and game-over panels. Each spawned animal gets the wolf as its enemy and this object as
 * gameController, so its death lowers animalCount and the next spawn pass refills it. Reputation
 * and level persist in PlayerPrefs: animals write reputation, and checkLevelUp reads it every
 * frame. Update runs the level check, the slider refresh and the game-over check in that order.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityScript.Lang;

[Serializable]
public class GameControllerScript : MonoBehaviour
{
	public GameObject wolf;
	public UnityScript.Lang.Array animalsArray;
	public GameObject rabbit;
	public GameObject stag;
	public GameObject rhinoceros;
	public GameObject zebra;
	public GameObject lion;
	public GameObject elephant;
	public GameObject sheep;
	/// <summary>
	/// Raised here on each spawn and lowered by animal deaths; spawning fills it up to 35 + 2 ×
	/// level.
	/// </summary>
	public int animalCount;
	public int reputation;
	/// <summary>
	/// Reputation at the last level-up, so each threshold in checkLevelUp fires once.
	/// </summary>
	public int currentReputation;
	public Slider wolfPowerBar;
	public Slider enemyPowerBar;
	public Text scoreText;
	public GameObject pausePanel;
	public GameObject toolsPanel;
	public GameObject gameOverPanel;
	public GameObject loadingPanel;
	private Component adsManager;
	public int level;
	public GameControllerScript()
	{
	}

	public virtual void Start()
	{
		// Reset because pause sets timeScale to 0, and that global value survives a scene reload.
		Time.timeScale = 1f;
		animalsArray = new UnityScript.Lang.Array();
		hidetool();
		gameOverPanel.SetActive(false);
		loadingPanel.SetActive(true);
		currentReputation = PlayerPrefs.GetInt("reputation", 0);
		level = PlayerPrefs.GetInt("level", 1);
		// Spawns the first wave and starts the 5-second repeat.
		addAnimals();
		adsManager = GetComponent("AdsManager");
		adsManager.SendMessage("showAd");
		// Tools stay hidden behind the loading panel for 7 seconds of scaled time.
		Invoke("hideLoading", 7f);
	}

	public virtual void Update()
	{
		checkLevelUp();
		updatePowerBars();
		checkGameOver();
	}

	public virtual void updatePowerBars()
	{
		// The wolf bar is health over level × 100; at level 3, 240 health gives 0.8.
		wolfPowerBar.value = wolf.GetComponent<WolfScript>().health / (level * 100f);
		if (wolf.GetComponent<WolfScript>().enemy == null)
		{
			// Full bar when the wolf has no target.
			enemyPowerBar.value = 1;
		}
		else
		{
			GameObject enemy = wolf.GetComponent<WolfScript>().enemy;
			StagScript stagScript = enemy.GetComponent<StagScript>();
			if (stagScript != null)
			{
				// The float cast avoids integer division, which would give 0 for any partial
				// health. The sheep prefab also uses RabbitScript, so the last test covers it.
				enemyPowerBar.value = (float)stagScript.health / stagScript.maxHealth;
			}
			RHINOCEROSScript rhinocerosScript = enemy.GetComponent<RHINOCEROSScript>();
			if (rhinocerosScript != null)
			{
				enemyPowerBar.value = (float)rhinocerosScript.health / rhinocerosScript.maxHealth;
			}
			LionScript lionScript = enemy.GetComponent<LionScript>();
			if (lionScript != null)
			{
				enemyPowerBar.value = (float)lionScript.health / lionScript.maxHealth;
			}
			ElephantScript elephantScript = enemy.GetComponent<ElephantScript>();
			if (elephantScript != null)
			{
				enemyPowerBar.value = (float)elephantScript.health / elephantScript.maxHealth;
			}
			ZeebraScript zebraScript = enemy.GetComponent<ZeebraScript>();
			if (zebraScript != null)
			{
				enemyPowerBar.value = (float)zebraScript.health / zebraScript.maxHealth;
			}
			RabbitScript rabbitScript = enemy.GetComponent<RabbitScript>();
			if (rabbitScript != null)
			{
				enemyPowerBar.value = (float)rabbitScript.health / rabbitScript.maxHealth;
			}
		}
	}

	public virtual void checkLevelUp()
	{
		// Read every frame because animals add to the saved reputation when they die.
		reputation = PlayerPrefs.GetInt("reputation", 0);
		// Thresholds of 100, 500, 1000, 5000, 10000 and 30000 raise the level to 2 through 7. For
		// example, reputation going from 90 to 150 sets level 2, saves it and refills the wolf.
		if (currentReputation < 100 && reputation >= 100)
		{
			level = 2;
			showLevelUp();
			currentReputation = reputation;
		}
		if (currentReputation < 500 && reputation >= 500)
		{
			level = 3;
			showLevelUp();
			currentReputation = reputation;
		}
		if (currentReputation < 1000 && reputation >= 1000)
		{
			level = 4;
			showLevelUp();
			currentReputation = reputation;
		}
		if (currentReputation < 5000 && reputation >= 5000)
		{
			level = 5;
			showLevelUp();
			currentReputation = reputation;
		}
		if (currentReputation < 10000 && reputation >= 10000)
		{
			level = 6;
			showLevelUp();
			currentReputation = reputation;
		}
		if (currentReputation < 30000 && reputation >= 30000)
		{
			level = 7;
			showLevelUp();
			currentReputation = reputation;
		}
		// The score shows reputation against the next threshold for the current level; level 7 and
		// above shows 100000.
		if (level == 1)
		{
			scoreText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("(", reputation), " of 100) Level - "), level);
		}
		else if (level == 2)
		{
			scoreText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("(", reputation), " of 500) Level - "), level);
		}
		else if (level == 3)
		{
			scoreText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("(", reputation), " of 1000) Level - "), level);
		}
		else if (level == 4)
		{
			scoreText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("(", reputation), " of 5000) Level - "), level);
		}
		else if (level == 5)
		{
			scoreText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("(", reputation), " of 10000) Level - "), level);
		}
		else if (level == 6)
		{
			scoreText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("(", reputation), " of 30000) Level - "), level);
		}
		else
		{
			scoreText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("(", reputation), " of 100000) Level - "), level);
		}
	}

	public virtual void showLevelUp()
	{
		// Saved so the next Start loads the new level.
		PlayerPrefs.SetInt("level", level);
		wolf.GetComponent<WolfScript>().fillWolfPower();
	}

	public virtual void addAnimals()
	{
		GameObject newRabbit = null;
		GameObject newSheep = null;
		GameObject newZebra = null;
		GameObject newStag = null;
		GameObject newRhinoceros = null;
		GameObject newLion = null;
		// Scheduled first, so the 5-second cycle keeps running even after the wolf dies and
		// nothing more spawns.
		Invoke("addAnimals", 5f);
		print(RuntimeServices.op_Addition("Adding   ", animalCount));
		if (wolf.GetComponent<WolfScript>().health > 0)
		{
			// Fills from the current count up to 35 + 2 × level; at level 3 with 30 alive, it
			// spawns 11.
			for (int i = animalCount; i < 35 + level * 2; i++)
			{
				// Picks a random point within 70 units of the controller and raises it 2 units
				// above it.
				Vector3 offset = UnityEngine.Random.insideUnitSphere * 70f;
				offset.y = 2;
				// The max is exclusive, so tier runs from 1 through level, and higher levels allow
				// stronger animals.
				int tier = UnityEngine.Random.Range(1, level + 1);
				if (tier == 1)
				{
					// A roll of 0 out of 0–2 gives the weaker animal of the tier one time in
					// three; otherwise the stronger one spawns.
					int roll = UnityEngine.Random.Range(0, 3);
					if (roll == 0)
					{
						newRabbit = UnityEngine.Object.Instantiate(rabbit, base.transform.position + offset, Quaternion.identity);
						// Each spawn gets the wolf as its target and this object as its
						// controller, so its death lowers animalCount.
						newRabbit.GetComponent<RabbitScript>().enemy = wolf;
						newRabbit.GetComponent<RabbitScript>().gameController = base.gameObject;
						animalCount++;
					}
					else
					{
						// The sheep prefab carries RabbitScript, so it is wired through that type.
						newSheep = UnityEngine.Object.Instantiate(sheep, base.transform.position + offset, Quaternion.identity);
						newSheep.GetComponent<RabbitScript>().enemy = wolf;
						newSheep.GetComponent<RabbitScript>().gameController = base.gameObject;
						animalCount++;
					}
				}
				else if (tier == 2)
				{
					int roll = UnityEngine.Random.Range(0, 3);
					if (roll == 0)
					{
						newSheep = UnityEngine.Object.Instantiate(sheep, base.transform.position + offset, Quaternion.identity);
						newSheep.GetComponent<RabbitScript>().enemy = wolf;
						newSheep.GetComponent<RabbitScript>().gameController = base.gameObject;
						animalCount++;
					}
					else
					{
						newZebra = UnityEngine.Object.Instantiate(zebra, base.transform.position + offset, Quaternion.identity);
						newZebra.GetComponent<ZeebraScript>().enemy = wolf;
						newZebra.GetComponent<ZeebraScript>().gameController = base.gameObject;
						animalCount++;
					}
				}
				else if (tier == 3)
				{
					int roll = UnityEngine.Random.Range(0, 3);
					if (roll == 0)
					{
						newZebra = UnityEngine.Object.Instantiate(zebra, base.transform.position + offset, Quaternion.identity);
						newZebra.GetComponent<ZeebraScript>().enemy = wolf;
						newZebra.GetComponent<ZeebraScript>().gameController = base.gameObject;
						animalCount++;
					}
					else
					{
						newStag = UnityEngine.Object.Instantiate(stag, base.transform.position + offset, Quaternion.identity);
						newStag.GetComponent<StagScript>().enemy = wolf;
						newStag.GetComponent<StagScript>().gameController = base.gameObject;
						animalCount++;
					}
				}
				else if (tier == 4)
				{
					int roll = UnityEngine.Random.Range(0, 3);
					if (roll == 0)
					{
						newStag = UnityEngine.Object.Instantiate(stag, base.transform.position + offset, Quaternion.identity);
						newStag.GetComponent<StagScript>().enemy = wolf;
						newStag.GetComponent<StagScript>().gameController = base.gameObject;
						animalCount++;
					}
					else
					{
						newRhinoceros = UnityEngine.Object.Instantiate(rhinoceros, base.transform.position + offset, Quaternion.identity);
						newRhinoceros.GetComponent<RHINOCEROSScript>().enemy = wolf;
						newRhinoceros.GetComponent<RHINOCEROSScript>().gameController = base.gameObject;
						animalCount++;
					}
				}
				else if (tier == 5)
				{
					int roll = UnityEngine.Random.Range(0, 3);
					if (roll == 0)
					{
						newRhinoceros = UnityEngine.Object.Instantiate(rhinoceros, base.transform.position + offset, Quaternion.identity);
						newRhinoceros.GetComponent<RHINOCEROSScript>().enemy = wolf;
						newRhinoceros.GetComponent<RHINOCEROSScript>().gameController = base.gameObject;
						animalCount++;
					}
					else
					{
						newLion = UnityEngine.Object.Instantiate(lion, base.transform.position + offset, Quaternion.identity);
						newLion.GetComponent<LionScript>().enemy = wolf;
						newLion.GetComponent<LionScript>().gameController = base.gameObject;
						animalCount++;
					}
				}
				else if (tier >= 6)
				{
					// Tier 7, rolled at level 7, spawns as tier 6.
					int roll = UnityEngine.Random.Range(0, 3);
					if (roll == 0)
					{
						newLion = UnityEngine.Object.Instantiate(lion, base.transform.position + offset, Quaternion.identity);
						newLion.GetComponent<LionScript>().enemy = wolf;
						newLion.GetComponent<LionScript>().gameController = base.gameObject;
						animalCount++;
					}
					else
					{
						GameObject newElephant = UnityEngine.Object.Instantiate(elephant, base.transform.position + offset, Quaternion.identity);
						newElephant.GetComponent<ElephantScript>().enemy = wolf;
						newElephant.GetComponent<ElephantScript>().gameController = base.gameObject;
						animalCount++;
					}
				}
			}
		}
	}

	public virtual void pause()
	{
		// A zero timeScale stops movement driven by deltaTime and holds Invoke timers, including
		// the spawn cycle.
		Time.timeScale = 0;
		hidetool();
		pausePanel.SetActive(true);
	}

	public virtual void play()
	{
		Time.timeScale = 1f;
		pausePanel.SetActive(false);
		showtool();
	}

	public virtual void checkGameOver()
	{
		// Checked every frame, so the panel stays shown and the tools stay hidden once the wolf
		// dies.
		if (wolf.GetComponent<WolfScript>().isDead)
		{
			gameOverPanel.SetActive(true);
			hidetool();
		}
	}

	public virtual void restart()
	{
		// Reloads this scene; Start then resets timeScale and reloads reputation and level.
		SceneManager.LoadScene("lifeofwolf", LoadSceneMode.Single);
	}

	public virtual void mainmenu()
	{
		Time.timeScale = 1f;
		SceneManager.LoadScene("MenuScene", LoadSceneMode.Single);
	}

	public virtual void hideLoading()
	{
		loadingPanel.SetActive(false);
		showtool();
	}

	public virtual void hidetool()
	{
		// Tools are shrunk to zero scale rather than deactivated because FindObjectsOfType returns
		// only active objects, and showtool must find them again.
		GameObject[] array = UnityEngine.Object.FindObjectsOfType<GameObject>();
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			if (gameObject.name == "tool")
			{
				gameObject.transform.localScale = new Vector3(0, 0, 0);
			}
		}
	}

	public virtual void showtool()
	{
		GameObject[] array = UnityEngine.Object.FindObjectsOfType<GameObject>();
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			if (gameObject.name == "tool")
			{
				// Restores unit scale on every object named tool.
				gameObject.transform.localScale = new Vector3(1, 1, 1);
			}
		}
	}
}
