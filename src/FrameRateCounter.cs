/*
 * Shows average frames per second in an attached GUIText, refreshed every updateInterval seconds
 * of scaled time, and disables itself when no GUIText is present.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class FrameRateCounter : MonoBehaviour
{
	public float updateInterval;
	private float accum;
	private int frames;
	private float timeleft;
	public FrameRateCounter()
	{
		updateInterval = 0.5f;
	}

	public virtual void Start()
	{
		if (GetComponent<GUIText>() == null)
		{
			print("FramesPerSecond needs a GUIText component!");
			enabled = false;
		}
		else
		{
			timeleft = updateInterval;
		}
	}

	public virtual void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds timeScale/deltaTime; 30 frames at 1/60 s sum to 1800, averaging 60.00. A
		// zero deltaTime adds nothing but still counts as a frame.
		accum += Time.deltaTime > 0f ? Time.timeScale / Time.deltaTime : 0f;
		frames++;
		if (!(timeleft > 0f))
		{
			GetComponent<GUIText>().text = (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}
}
