/*
 * A lion with the same threat, chase and bite cycle as the elephant. Once the wolf in enemy is
 * within 10 units on x and z, it faces the wolf and walks toward it, and it bites while in
 * contact. On death it adds 160 to the saved reputation and lowers the controller's animalCount.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LionScript : MonoBehaviour
{
	public bool isThreatened;
	public int health;
	public int maxHealth;
	public GameObject enemy;
	public bool isDead;
	public GameObject gameController;
	public int speed;
	public bool isBiting;
	public LionScript()
	{
		health = 500;
		maxHealth = 500;
		speed = 15;
	}

	public virtual void Start()
	{
	}

	public virtual void ReduceAnimalCount()
	{
		gameController.GetComponent<GameControllerScript>().animalCount = gameController.GetComponent<GameControllerScript>().animalCount - 1;
	}

	public virtual void Update()
	{
		Animation component = GetComponent<Animation>();
		if (isDead)
		{
			return;
		}
		// Death needs health below zero. Setting isDead makes the reward and count change happen
		// once, and destruction waits 10 seconds for the death animation.
		if (health < 0)
		{
			isDead = true;
			PlayerPrefs.SetInt("reputation", PlayerPrefs.GetInt("reputation", 0) + 160);
			UnityEngine.Object.Destroy(base.gameObject, 10f);
			component.CrossFade("death");
			gameController.GetComponent<GameControllerScript>().animalCount = gameController.GetComponent<GameControllerScript>().animalCount - 1;
			return;
		}
		if (enemy != null && Mathf.Abs(enemy.transform.position.x - base.transform.position.x) < 10 && Mathf.Abs(enemy.transform.position.z - base.transform.position.z) < 10 && !isThreatened)
		{
			isThreatened = true;
			// checkThreat clears the threat after 10 seconds; Update sets it again while the wolf
			// stays close.
			Invoke("checkThreat", 10f);
		}
		if (isThreatened)
		{
			if (!isBiting)
			{
				float deltaTime = Time.deltaTime;
				// Moves at most deltaTime per frame, about 1 unit per second.
				base.transform.position = Vector3.MoveTowards(base.transform.position, enemy.transform.position, deltaTime);
				component.CrossFade("walk");
			}
			Vector3 position = enemy.transform.position;
			position.y = base.transform.position.y;
			base.transform.LookAt(position);
		}
		else
		{
			component.CrossFade("idle");
		}
	}

	public virtual void checkThreat()
	{
		if (Mathf.Abs(enemy.transform.position.x - base.transform.position.x) < 10 && Mathf.Abs(enemy.transform.position.z - base.transform.position.z) < 10 && !isThreatened)
		{
			isThreatened = true;
			Invoke("checkThreat", 10f);
		}
		else
		{
			isThreatened = false;
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (!isDead)
		{
			if (collision.gameObject.name == "STANDARD_WOLF")
			{
				Animation component = GetComponent<Animation>();
				isBiting = true;
				component.CrossFade("bite");
				// The first bite lands 1 second after contact.
				Invoke("bite", 1f);
			}
			return;
		}
	}

	public virtual void OnCollisionExit(Collision collisionInfo)
	{
		print(RuntimeServices.op_Addition("No longer in contact with ", collisionInfo.transform.name));
		if (collisionInfo.gameObject.name == "STANDARD_WOLF")
		{
			isBiting = false;
			CancelInvoke("bite");
			// Clears the wolf's target only if it still points at this lion.
			if (enemy.GetComponent<WolfScript>().enemy == base.gameObject)
			{
				enemy.GetComponent<WolfScript>().enemy = null;
			}
		}
	}

	public virtual void bite()
	{
		if (!isDead)
		{
			enemy.GetComponent<WolfScript>().health = enemy.GetComponent<WolfScript>().health - 50;
			// The wolf is pointed at the lion on each bite rather than on contact, so its enemy
			// bar switches once damage lands.
			enemy.GetComponent<WolfScript>().enemy = base.gameObject;
			if (isBiting)
			{
				// Repeats every 1.5 seconds at 50 damage until contact ends.
				Invoke("bite", 1.5f);
			}
			return;
		}
	}
}
