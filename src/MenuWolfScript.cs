/*
 * A decorative menu wolf that walks forward at a random 0.5–1 units per second. On about half the
 * frames it also turns about its up axis at 1 degree per second.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class MenuWolfScript : MonoBehaviour
{
	public bool isThreatened;
	public int health;
	public int maxHealth;
	public bool isDead;
	public int speed;
	public MenuWolfScript()
	{
		health = 100;
		maxHealth = 100;
		speed = 15;
	}

	public virtual void Start()
	{
		// Restores normal time in case the game scene was left paused.
		Time.timeScale = 1f;
	}

	public virtual void Update()
	{
		Animation component = GetComponent<Animation>();
		transform.Translate(Vector3.forward * UnityEngine.Random.Range(0.5f, 1f) * 1 * Time.deltaTime);
		if (UnityEngine.Random.Range(0, 2) == 1)
		{
			transform.Rotate(Vector3.up, 1 * Time.deltaTime);
		}
		component.CrossFade("walk");
	}
}
