/*
 * Runs a small prey animal that flees instead of fighting. Update handles death, then marks the
 * animal threatened when enemy comes within 10 units on x and z. checkThreat clears that flag ten
 * seconds later unless the wolf is still near. A threatened rabbit runs forward at a random speed
 * and turns at random; otherwise it idles through queued clips. Contact with an object named
 * STANDARD_WOLF only sets or clears the wolf's target, so damage comes from WolfScript.bite.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class RabbitScript : MonoBehaviour {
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
		// Health must go below zero for death. With the default 100 and a level-1 hitPower of 5,
		// the 21st bite takes it to -5.
		if(health < 0) {
			isDead = true;
			PlayerPrefs.SetInt("reputation", PlayerPrefs.GetInt("reputation", 0) + 20);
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
			// With speed 15, the forward step is 7.5 to 15 units per second, picked fresh each
			// frame.
			transform.Translate((speed * Random.Range(0.5f, 1)) * Vector3.forward * Time.deltaTime);
			if(Random.Range(0, 2) == 1) {
				// On about half the frames the rabbit turns by 15 times a whole number from -10 to
				// 10 degrees per second, because the integer Range excludes 11.
				transform.Rotate(Vector3.up, (speed * Random.Range(-10, 11)) * Time.deltaTime);
			}
			animation.CrossFade("run");
		}
		else
		{
			// About half of frames try to queue idle1, a quarter try idle2, and the last quarter
			// queue nothing. The IsPlaying checks keep a clip from being queued again while it
			// runs.
			if(Random.Range(0, 2) == 1) {
				if(!animation.IsPlaying("idle1")) {
					animation.CrossFadeQueued("idle1");
				}
			}
			else
			{
				if(Random.Range(0, 2) != 1) {
					if(!animation.IsPlaying("idle2")) {
						animation.CrossFadeQueued("idle2");
					}
				}
			}
		}
	}

	public void checkThreat ()
	{
		// Update reaches this only after setting isThreatened, so this call clears the flag.
		// Update sets it again next frame if the wolf is still within range.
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
			// Sets the target of the wolf in enemy, not the colliding object, so that
			// WolfScript.bite hurts this rabbit.
			enemy.GetComponent<WolfScript>().enemy = gameObject;
			return;
		}
	}

	public void OnCollisionExit (Collision collisionInfo)
	{
		print(RuntimeServices.op_Addition("No longer in contact with ", collisionInfo.transform.name));
		if(RuntimeServices.EqualityOperator(collisionInfo.gameObject.name, "STANDARD_WOLF")) {
			// Clears the wolf's target only if it is still this rabbit.
			if(RuntimeServices.EqualityOperator(enemy.GetComponent<WolfScript>().enemy, gameObject)) {
				enemy.GetComponent<WolfScript>().enemy = null;
			}
		}
	}

	public RabbitScript ()
	{
		health = 100;
		maxHealth = 100;
		speed = 15;
	}

}
