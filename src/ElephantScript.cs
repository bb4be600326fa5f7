/*
 * An elephant grazes until the wolf held in enemy comes within 10 units on both x and z. It then
 * faces the wolf and walks toward it, and it bites on contact until contact ends. The
 * isThreatened, isBiting and isDead flags steer Update, the collision handlers, and the bite and
 * checkThreat calls scheduled through Invoke. On death it adds 600 to the saved reputation and
 * lowers the controller's animalCount.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ElephantScript : MonoBehaviour
{
	public bool isThreatened;
	public int health;
	public int maxHealth;
	public GameObject enemy;
	public bool isDead;
	public bool isBiting;
	public int speed;
	public GameObject gameController;
	public ElephantScript()
	{
		health = 1200;
		maxHealth = 1200;
		speed = 15;
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Lowers the controller's live-animal count, which addAnimals later tops back up.
	/// </summary>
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
		// Death needs health below zero, so 0 still counts as alive. Setting isDead makes the
		// reward and the count change run once, and the 10-second destroy delay leaves time for
		// the death animation.
		if (health < 0)
		{
			isDead = true;
			PlayerPrefs.SetInt("reputation", PlayerPrefs.GetInt("reputation", 0) + 600);
			UnityEngine.Object.Destroy(base.gameObject, 10f);
			component.CrossFade("death");
			gameController.GetComponent<GameControllerScript>().animalCount = gameController.GetComponent<GameControllerScript>().animalCount - 1;
			return;
		}
		if (enemy != null && Mathf.Abs(enemy.transform.position.x - base.transform.position.x) < 10 && Mathf.Abs(enemy.transform.position.z - base.transform.position.z) < 10 && !isThreatened)
		{
			isThreatened = true;
			// checkThreat clears the threat after 10 seconds; the next Update sets it again if the
			// wolf is still close.
			Invoke("checkThreat", 10f);
		}
		if (isThreatened)
		{
			if (!isBiting)
			{
				float deltaTime = Time.deltaTime;
				// The step limit is deltaTime, so it closes in at about 1 unit per second.
				base.transform.position = Vector3.MoveTowards(base.transform.position, enemy.transform.position, deltaTime);
				component.CrossFade("amble");
			}
			Vector3 position = enemy.transform.position;
			// Levels the look target so the elephant turns only about its vertical axis.
			position.y = base.transform.position.y;
			base.transform.LookAt(position);
		}
		else
		{
			component.CrossFade("idleEat");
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
				// Points the wolf at this elephant so the wolf's enemy power bar shows this
				// animal's health.
				enemy.GetComponent<WolfScript>().enemy = base.gameObject;
				component.CrossFade("TuskComboAttack");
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
			// Clears the wolf's target only while it still points at this animal, leaving another
			// animal's claim intact.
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
			enemy.GetComponent<WolfScript>().health = enemy.GetComponent<WolfScript>().health - 100;
			Animation component = GetComponent<Animation>();
			if (isBiting)
			{
				component.CrossFade("TuskComboAttack");
				// Repeats every 1.5 seconds at 100 damage until OnCollisionExit clears isBiting
				// and cancels the pending call.
				Invoke("bite", 1.5f);
			}
			return;
		}
	}
}
