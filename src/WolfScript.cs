/*
 * Drives the player's wolf from axis values and button calls. SetAxisV and SetAxisH store input
 * that Update turns into movement and turning each frame, scaled by whether the wolf is biting,
 * running or walking. bitEnemy starts a bite chain that repeats every three seconds and subtracts
 * hitPower from whichever animal script sits on enemy; endBiting stops it. The prey scripts set
 * and clear enemy through their collision handlers. startUp toggles flight, during which fly bobs
 * the wolf up and down on a 0.1 s timer. Start sets hitPower and health from the saved level.
 */
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[System.Serializable]
public class WolfScript : MonoBehaviour {
	public int speed;
	public GameObject runButton;
	public Sprite[] images;
	public bool isBiting;
	/// <summary>
	/// run flips this flag, and every read of it goes through RuntimeServices.ToBool.
	/// </summary>
	public object isRunning;
	public int health;
	public bool isDead;
	public int hitPower;
	public GameObject enemy;
	public int level;
	public GameObject blood;
	public bool wolfUp;
	public int count;
	public GameObject wing1;
	public GameObject wing2;
	public float Vertical;
	public float Horizontal;

	public void Start () {
		wolfUp = false;
		isBiting = false;
		fillWolfPower();
		blood.SetActive(false);
		count = 0;
	}

	public void SetAxisV ( float vert) {
		Vertical = vert;
	}

	public void SetAxisH ( float hori) {
		Horizontal = hori;
	}

	public void Update () {
		Animation animation = GetComponent<Animation>();
		if(isDead) {
			return;
		}
		// Death needs health strictly below zero, so a level-1 wolf survives a hit that leaves
		// exactly 0. Unlike the prey, the wolf is not destroyed and gives no reward.
		if(health < 0) {
			isDead = true;
			// The 90-point penalty applies only above 100 reputation. A total of 101 drops to 11,
			// and a total of 100 or less is left unchanged.
			if(PlayerPrefs.GetInt("reputation", 0) > 100) {
				PlayerPrefs.SetInt("reputation", PlayerPrefs.GetInt("reputation", 0) - 90);
			}
			animation.CrossFade("death");
			return;
		}
		if(isBiting) {
			// A walking bite moves at 4 units per second times Vertical and turns at 45 degrees
			// per second times Horizontal with the default speed of 15.
			if(!RuntimeServices.ToBool(isRunning)) {
				animation.CrossFade("bite");
				transform.Translate((4 * Vertical) * Vector3.forward * Time.deltaTime);
				transform.Rotate(Vector3.up, (3 * speed) * Horizontal * Time.deltaTime);
				return;
			}
			// A running bite plays jumpAttack whenever either axis is non-zero. At full input it
			// moves 8 units and turns 90 degrees per second.
			if(Mathf.Abs(Horizontal) > 0) {
				animation.CrossFade("jumpAttack");
			}
			else
			{
				if(Mathf.Abs(Vertical) > 0) {
					animation.CrossFade("jumpAttack");
				}
				else
				{
					animation.CrossFade("bite");
				}
			}
			transform.Translate((8 * Vertical) * Vector3.forward * Time.deltaTime);
			transform.Rotate(Vector3.up, (6 * speed) * Horizontal * Time.deltaTime);
			return;
		}
		if(RuntimeServices.ToBool(isRunning)) {
			if(!(Mathf.Abs(Horizontal) > 0)) {
				if(Mathf.Abs(Vertical) > 0) {
					// In flight no walk or run clip is started, so whatever is playing continues.
					// With both axes at zero, idle still cross-fades in.
					if(wolfUp) {
					}
					else
					{
						animation.CrossFade("run");
					}
				}
				else
				{
					animation.CrossFade("idle");
				}
			}
			else
			{
				if(wolfUp) {
				}
				else
				{
					animation.CrossFade("run");
				}
			}
			// A running wolf moves 6 units per second forward and turns 30 degrees per second at
			// full input.
			transform.Translate((6 * Vertical) * Vector3.forward * Time.deltaTime);
			transform.Rotate(Vector3.up, (2 * speed) * Horizontal * Time.deltaTime);
			return;
		}
		if(!(Mathf.Abs(Horizontal) > 0)) {
			if(Mathf.Abs(Vertical) > 0) {
				if(wolfUp) {
				}
				else
				{
					animation.CrossFade("walk");
				}
			}
			else
			{
				animation.CrossFade("idle");
			}
		}
		else
		{
			if(wolfUp) {
			}
			else
			{
				animation.CrossFade("walk");
			}
		}
		// A walking wolf moves 3 units per second and turns 15 degrees per second at full input,
		// with speed 15.
		transform.Translate((3 * Vertical) * Vector3.forward * Time.deltaTime);
		transform.Rotate(Vector3.up, speed * Horizontal * Time.deltaTime);
	}

	public void bitEnemy ()
	{
		if(isDead) {
			return;
		}
		// A second press while biting does nothing, so only one bite chain runs at a time.
		if(!isBiting) {
			isBiting = true;
			bite();
			return;
		}
	}

	public void endBiting ()
	{
		isBiting = false;
		// A pending bite would otherwise run beside the chain of the next press.
		CancelInvoke("bite");
		blood.SetActive(false);
	}

	public void run ()
	{
		// Toggles the flag, then shows images[1] while running and images[0] otherwise, so images
		// needs at least two entries.
		isRunning = !RuntimeServices.ToBool(isRunning);
		if(RuntimeServices.ToBool(isRunning)) {
			runButton.GetComponent<Image>().sprite = images[1];
			return;
		}
		runButton.GetComponent<Image>().sprite = images[0];
	}

	public void OnCollisionEnter (Collision collision)
	{
	}

	public void OnCollisionExit (Collision collisionInfo)
	{
	}

	public void bite ()
	{
		if(isDead) {
			return;
		}
		if(isBiting) {
			// With no enemy there is no hit, but the chain goes on for the next contact.
			if(enemy == null) {
				Invoke("bite", 3f);
				return;
			}
			// Each of the six animal scripts is checked in turn, so the hit lands on whichever one
			// enemy carries. blood shows on any hit and is hidden again by endBiting.
			StagScript stagScript = enemy.GetComponent<StagScript>();
			if(stagScript != null) {
				stagScript.health = stagScript.health - hitPower;
				blood.SetActive(true);
			}
			RHINOCEROSScript rhinocerosScript = enemy.GetComponent<RHINOCEROSScript>();
			if(rhinocerosScript != null) {
				rhinocerosScript.health = rhinocerosScript.health - hitPower;
				blood.SetActive(true);
			}
			LionScript lionScript = enemy.GetComponent<LionScript>();
			if(lionScript != null) {
				lionScript.health = lionScript.health - hitPower;
				blood.SetActive(true);
			}
			ElephantScript elephantScript = enemy.GetComponent<ElephantScript>();
			if(elephantScript != null) {
				elephantScript.health = elephantScript.health - hitPower;
				blood.SetActive(true);
			}
			ZeebraScript zebraScript = enemy.GetComponent<ZeebraScript>();
			if(zebraScript != null) {
				zebraScript.health = zebraScript.health - hitPower;
				blood.SetActive(true);
			}
			RabbitScript rabbitScript = enemy.GetComponent<RabbitScript>();
			if(rabbitScript != null) {
				rabbitScript.health = rabbitScript.health - hitPower;
				blood.SetActive(true);
			}
			// One hit lands every three seconds. A level-1 wolf needs 61 hits, about three
			// minutes, to kill a 300-health stag.
			Invoke("bite", 3f);
			return;
		}
	}

	public void fillWolfPower ()
	{
		// Level defaults to 1 when nothing is saved; level 3 gives hitPower 15 and health 300.
		// These replace the constructor values when Start runs.
		level = PlayerPrefs.GetInt("level", 1);
		hitPower = level * 5;
		health = level * 100;
	}

	public void startUp ()
	{
		if(!wolfUp) {
			wing1.GetComponent<Animator>().SetBool("flying", true);
			wing2.GetComponent<Animator>().SetBool("flying", true);
			wolfUp = true;
			// The 5-unit lift and disabled gravity keep the wolf airborne. fly then starts with
			// count reset, so the bob begins on its upward half.
			transform.Translate(Vector3.up * 5f, Space.World);
			GetComponent<Rigidbody>().useGravity = false;
			count = 0;
			Invoke("fly", 0.10f);
		}
		else
		{
			wolfUp = false;
			wing1.GetComponent<Animator>().SetBool("flying", false);
			wing2.GetComponent<Animator>().SetBool("flying", false);
			GetComponent<Rigidbody>().useGravity = true;
		}
	}

	public void fly ()
	{
		if(wolfUp) {
			// Calls 1 to 15 raise the wolf by 3 times that frame's deltaTime, calls 16 to 30 lower
			// it by the same amount, and the 31st resets count, so one bob lasts about 3.1
			// seconds. At 60 frames per second each step is 0.05 units and each half-bob 0.75
			// units.
			if(count < 15) {
				transform.Translate((Vector3.up * Time.deltaTime) * 3f, Space.World);
				count += 1;
			}
			else
			{
				if(count < 30) {
					transform.Translate(((-Vector3.up) * Time.deltaTime) * 3f, Space.World);
					count += 1;
				}
				else
				{
					count = 0;
				}
			}
			// The timer re-arms only while wolfUp holds, so landing through startUp ends the loop
			// at its next call.
			Invoke("fly", 0.10f);
		}
	}

	public WolfScript ()
	{
		// fillWolfPower replaces these defaults in Start.
		speed = 15;
		health = 100;
		hitPower = 3;
	}

}
