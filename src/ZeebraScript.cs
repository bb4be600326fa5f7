/*
 * Runs a grazing prey animal that bolts from a nearby wolf. Update handles death, then sets
 * isThreatened when enemy lies within 10 units on x and z. It schedules checkThreat to clear the
 * flag ten seconds later unless the wolf is still near. A threatened zebra gallops forward at a
 * random speed with random turns; otherwise it alternates queued idle clips. Contact with an
 * object named STANDARD_WOLF only sets or clears the wolf's target, leaving the damage to
 * WolfScript.bite.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class ZeebraScript : MonoBehaviour {
	public bool isThreatened;
	public int health;
	public int maxHealth;
	public GameObject enemy;
	public bool isDead;
	public GameObject gameController;
	public int speed;

	public void Start () {
	}

	public void del ()
	{
		gameController.GetComponent<GameControllerScript>().animalCount = gameController.GetComponent<GameControllerScript>().animalCount - 1;
	}

	public void Update () {
		Animation animation = GetComponent<Animation>();
		if(isDead) {
			return;
		}
		// With 200 health and a level-1 hitPower of 5, the 41st bite takes it to -5 and triggers
		// death. Forty bites leave exactly 0, which does not count.
		if(health < 0) {
			isDead = true;
			// Adds 40 reputation once, since isDead stops later frames from reaching this block.
			PlayerPrefs.SetInt("reputation", PlayerPrefs.GetInt("reputation", 0) + 40);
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
			// At speed 15, the forward step ranges from 7.5 to 15 units per second, drawn each
			// frame.
			transform.Translate((speed * Random.Range(0.5f, 1)) * Vector3.forward * Time.deltaTime);
			if(Random.Range(0, 2) == 1) {
				// The integer Random.Range excludes 11, so the turn is 15 times -10 to 10 degrees
				// per second, applied on about half the frames.
				transform.Rotate(Vector3.up, (speed * Random.Range(-10, 11)) * Time.deltaTime);
			}
			animation.CrossFade("galop");
		}
		else
		{
			// Roughly half of frames try idleBreathe, a quarter try idleEat, and a quarter
			// neither. A clip that is already playing is not queued again.
			if(Random.Range(0, 2) == 1) {
				if(!animation.IsPlaying("idleBreathe")) {
					animation.CrossFadeQueued("idleBreathe");
				}
			}
			else
			{
				if(Random.Range(0, 2) != 1) {
					if(!animation.IsPlaying("idleEat")) {
						animation.CrossFadeQueued("idleEat");
					}
				}
			}
		}
	}

	public void checkThreat ()
	{
		// Update has already set isThreatened before this runs, so this call clears the flag.
		// Update restores it next frame while the wolf stays within range.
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
			// Targets the wolf held in enemy, not the collider, so enemy must be assigned first.
			enemy.GetComponent<WolfScript>().enemy = gameObject;
			return;
		}
	}

	public void OnCollisionExit (Collision collisionInfo)
	{
		print(RuntimeServices.op_Addition("No longer in contact with ", collisionInfo.transform.name));
		if(RuntimeServices.EqualityOperator(collisionInfo.gameObject.name, "STANDARD_WOLF")) {
			// Clears the wolf's target only if it still points at this zebra.
			if(RuntimeServices.EqualityOperator(enemy.GetComponent<WolfScript>().enemy, gameObject)) {
				enemy.GetComponent<WolfScript>().enemy = null;
			}
		}
	}

	public ZeebraScript ()
	{
		health = 200;
		maxHealth = 200;
		speed = 15;
	}

}
