/*
 * Controls a horned animal that closes in on a nearby wolf and gores it. Update handles death,
 * then sets isThreatened when enemy lies within 10 units on x and z. checkThreat clears that flag
 * ten seconds later unless it is re-armed. While threatened, the stag walks toward the enemy and
 * faces it. Touching an object named STANDARD_WOLF starts a bite chain after one second that
 * repeats every 1.5 seconds until OnCollisionExit cancels it. Each bite hurts the wolf and makes
 * it target the stag.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class StagScript : MonoBehaviour {
	public bool isThreatened;
	public int health;
	public int maxHealth;
	public GameObject enemy;
	public bool isDead;
	public bool isBiting;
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
		// At 300 health and a level-1 hitPower of 5, the wolf's 61st bite drops the stag to -5;
		// exactly 0 does not kill.
		if(health < 0) {
			// Adds 80 reputation. Setting isDead right after blocks a second reward on later
			// frames.
			PlayerPrefs.SetInt("reputation", PlayerPrefs.GetInt("reputation", 0) + 80);
			isDead = true;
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
				// The step is Time.deltaTime, so the stag closes in at one unit per second
				// whatever speed holds. It stops stepping while goring.
				transform.position = Vector3.MoveTowards(transform.position, enemy.transform.position, deltaTime);
				animation.CrossFade("walk");
			}
			Vector3 targetPosition = enemy.transform.position;
			// Keeping its own height makes LookAt turn the stag only around the vertical axis.
			targetPosition.y = transform.position.y;
			transform.LookAt(targetPosition);
			return;
		}
		animation.CrossFade("idle1");
	}

	public void checkThreat ()
	{
		// Update schedules this after isThreatened is already true, so this call clears the flag.
		// The next Update in range sets it again.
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
		// The wolf's target is not set here but in bite, one second after contact.
		if(RuntimeServices.EqualityOperator(collision.gameObject.name, "STANDARD_WOLF")) {
			Animation animation = GetComponent<Animation>();
			isBiting = true;
			animation.CrossFade("hornAttack1");
			Invoke("bite", 1f);
			return;
		}
	}

	public void OnCollisionExit (Collision collisionInfo)
	{
		print(RuntimeServices.op_Addition("No longer in contact with ", collisionInfo.transform.name));
		if(RuntimeServices.EqualityOperator(collisionInfo.gameObject.name, "STANDARD_WOLF")) {
			isBiting = false;
			CancelInvoke("bite");
			// Cleared only if the wolf still targets this stag.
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
		// Each hit deals 20. A level-1 wolf with 100 health reaches 0 after five hits and dies on
		// the sixth, at -20.
		wolf.health = wolf.health - 20;
		// Set on every hit, so the wolf attacks this stag even if its target was cleared or moved
		// to another animal since the last hit.
		enemy.GetComponent<WolfScript>().enemy = gameObject;
		Animation animation = GetComponent<Animation>();
		if(isBiting) {
			animation.CrossFade("hornAttack1");
			// Re-armed only while isBiting holds, so the chain ends once contact is lost.
			Invoke("bite", 1.5f);
		}
	}

	public StagScript ()
	{
		health = 300;
		maxHealth = 300;
		speed = 15;
	}

}
