/*
 * Shows frame time and FPS once per second of real time, also in edit mode. It draws them in a
 * hidden GUIText object that it creates on demand and destroys when disabled.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class ShowFps : MonoBehaviour
{
	private GUIText gui;
	private float updateInterval;
	private double lastInterval;
	private int frames;
	public ShowFps()
	{
		updateInterval = 1f;
	}

	public virtual void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}

	public virtual void OnDisable()
	{
		if (gui)
		{
			// DestroyImmediate is used because Destroy is not allowed in edit mode.
			UnityEngine.Object.DestroyImmediate(gui.gameObject);
		}
	}

	public virtual void Update()
	{
		frames++;
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		if (!(realtimeSinceStartup <= lastInterval + updateInterval))
		{
			if (!gui)
			{
				GameObject gameObject = new GameObject("FPS Display", typeof(GUIText));
				// Keeps the display object out of the hierarchy and out of scene saves.
				gameObject.hideFlags = HideFlags.HideAndDontSave;
				gameObject.transform.position = new Vector3(0, 0, 0);
				gui = gameObject.GetComponent<GUIText>();
				gui.pixelOffset = new Vector2(5, 55);
			}
			// Real time ignores timeScale; 90 frames over 1.5 s give 60.00 FPS and 16.7 ms.
			float fps = (float)(frames / (realtimeSinceStartup - lastInterval));
			// The floor of 1E-05 keeps the division finite when fps is 0.
			float milliseconds = 1000f / Mathf.Max(fps, 1E-05f);
			gui.text = milliseconds.ToString("f1") + "ms " + fps.ToString("f2") + "FPS";
			frames = 0;
			lastInterval = realtimeSinceStartup;
		}
	}
}
