/*
 * Drives a grazing animal that turns on a nearby wolf and fights it. Each frame Update first
 * checks for death. It then sets isThreatened when enemy lies within 10 units on both x and z, and
 * schedules checkThreat to clear the flag ten seconds later. While threatened, the animal walks
 * toward the enemy and faces it. Touching an object named STANDARD_WOLF starts a bite chain that
 * hurts the wolf until contact ends. enemy must already be assigned for the threat and collision
 * paths to work.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class RHINOCEROSScript : MonoBehaviour {
	public bool isThreatened;
	public int health;
	public int maxHealth;
	public GameObject enemy;
	public bool isDead;
	public bool isBiting;
	public int speed;
	public GameObject gameController;

	public void Start () {
	}

	/// <summary>
	/// Lowers the controller's animalCount by one, the same decrement the death branch in Update
	/// makes itself.
	/// </summary>
	public void del ()
	{
		gameController.GetComponent<GameControllerScript>().animalCount = gameController.GetComponent<GameControllerScript>().animalCount - 1;
	}

	public void Update () {
		Animation animation = GetComponent<Animation>();
		if(isDead) {
			return;
		}
		// Only strictly negative health counts as death. At a hitPower of 5, a level-1 wolf needs
		// 181 bites to bring 900 below zero, since 180 bites leave exactly 0.
		if(health < 0) {
			isDead = true;
			// Adds 320 reputation once. isDead makes every later Update return early, so the
			// reward and the animalCount decrement do not repeat.
			PlayerPrefs.SetInt("reputation", PlayerPrefs.GetInt("reputation", 0) + 320);
			Destroy(gameObject, 10f);
			animation.CrossFade("death");
			gameController.GetComponent<GameControllerScript>().animalCount = gameController.GetComponent<GameControllerScript>().animalCount - 1;
			return;
		}
		if(enemy != null) {
			if(Mathf.Abs(enemy.transform.position.x - transform.position.x) < 10) {
				if(Mathf.Abs(enemy.transform.position.z - transform.position.z) < 10) {
					if(!isThreatened) {
						isThreatened = true;
						Invoke("checkThreat", 10f);
					}
				}
			}
		}
		if(isThreatened) {
			if(!isBiting) {
				float deltaTime = Time.deltaTime;
				// Using Time.deltaTime as the MoveTowards step moves the animal at one unit per
				// second, whatever speed holds. The step is skipped while biting.
				transform.position = Vector3.MoveTowards(transform.position, enemy.transform.position, deltaTime);
				animation.CrossFade("walk");
			}
			Vector3 targetPosition = enemy.transform.position;
			// Flattening the target height makes LookAt turn the animal only around the vertical
			// axis.
			targetPosition.y = transform.position.y;
			transform.LookAt(targetPosition);
			return;
		}
		animation.CrossFade("idleEat");
	}

	public void checkThreat ()
	{
		// Update sets isThreatened before scheduling this call, so the inner branch is skipped and
		// the flag is cleared. Update sets it again on its next frame if the wolf is still inside
		// the 10-unit square.
		if(Mathf.Abs(enemy.transform.position.x - transform.position.x) < 10) {
			if(Mathf.Abs(enemy.transform.position.z - transform.position.z) < 10) {
				if(!isThreatened) {
					isThreatened = true;
					Invoke("checkThreat", 10f);
					return;
				}
			}
		}
		isThreatened = false;
	}

	public void OnCollisionEnter (Collision collision)
	{
		if(isDead) {
			return;
		}
		if(RuntimeServices.EqualityOperator(collision.gameObject.name, "STANDARD_WOLF")) {
			Animation animation = GetComponent<Animation>();
			isBiting = true;
			// Points the wolf held in enemy, not the colliding object, at this animal so the
			// wolf's bite chain damages it.
			enemy.GetComponent<WolfScript>().enemy = gameObject;
			animation.CrossFade("2HitAttack");
			Invoke("bite", 1f);
			return;
		}
	}

	public void OnCollisionExit (Collision collisionInfo)
	{
		if(RuntimeServices.EqualityOperator(collisionInfo.gameObject.name, "STANDARD_WOLF")) {
			isBiting = false;
			CancelInvoke("bite");
			// Clears the wolf's target only if it still points here, so a target set by another
			// animal is left alone.
			if(RuntimeServices.EqualityOperator(enemy.GetComponent<WolfScript>().enemy, gameObject)) {
				enemy.GetComponent<WolfScript>().enemy = null;
			}
		}
	}

	public void bite ()
	{
		if(isDead) {
			return;
		}
		WolfScript wolf = enemy.GetComponent<WolfScript>();
		// Each bite deals 90 damage. A level-1 wolf with 100 health drops to 10 after one bite and
		// to -80 after the second, 1.5 s later.
		wolf.health = wolf.health - 90;
		Animation animation = GetComponent<Animation>();
		if(isBiting) {
			animation.CrossFade("2HitAttack");
			// The chain re-arms only while contact lasts. OnCollisionExit clears isBiting and
			// cancels the pending call.
			Invoke("bite", 1.5f);
		}
	}

	public RHINOCEROSScript ()
	{
		health = 900;
		maxHealth = 900;
		speed = 15;
	}

}
