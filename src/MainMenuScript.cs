/*
 * Handles the main menu buttons: play loads the game scene, and rateUs opens the game's store
 * listing through Application.OpenURL.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[Serializable]
public class MainMenuScript : MonoBehaviour
{
	private Component adsManager;
	public MainMenuScript()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void play()
	{
		SceneManager.LoadScene("lifeofwolf", LoadSceneMode.Single);
	}

	public virtual void rateUs()
	{
		Application.OpenURL("market://details?id=com.sydefen.lifeofwolf");
	}
}
