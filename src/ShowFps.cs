using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Also runs in edit mode. Its display object is hidden and never saved with the scene.
/// </summary>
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
		// Removes the display object created in Update. DestroyImmediate is used because Destroy
		// is not allowed in edit mode.
		if ((bool)gui)
		{
			UnityEngine.Object.DestroyImmediate(gui.gameObject);
		}
	}

	public virtual void Update()
	{
		frames++;
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		if (!(realtimeSinceStartup <= lastInterval + updateInterval))
		{
			if (!(bool)gui)
			{
				GameObject gameObject = new GameObject("FPS Display", new Type[1] { typeof(GUIText) });
				gameObject.hideFlags = HideFlags.HideAndDontSave;
				gameObject.transform.position = new Vector3(0, 0, 0);
				gui = gameObject.GetComponent<GUIText>();
				gui.pixelOffset = new Vector2(5, 55);
			}
			// Frames over real elapsed seconds, so timeScale has no effect: 120 frames in 2 s
			// gives 60 FPS and 16.7 ms.
			float num = (float)((double)frames / (realtimeSinceStartup - lastInterval));
			// The clamp keeps the division finite.
			float num2 = 1000f / Mathf.Max(num, 1E-05f);
			gui.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(num2.ToString("f1"), "ms "), num.ToString("f2")), "FPS");
			frames = 0;
			lastInterval = realtimeSinceStartup;
		}
	}
}
