// Stand-in for the Unity engine's built-in components and services that the scripts in src/ call
// (Animation, Animator, Rigidbody, Collision, GUIText, Sprite, ExecuteInEditMode, PlayerPrefs,
// Application). Animations only keep the clip that plays; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		/// <summary>The name of the clip that plays.</summary>
		public string clip { get; private set; }

		public void CrossFade(string animation)
		{
			clip = animation;
		}

		public void CrossFadeQueued(string animation)
		{
			clip = animation;
		}

		public bool IsPlaying(string name)
		{
			return clip == name;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools.TryGetValue(name, out bool value) && value;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
		internal float fallSpeed;
	}

	public class Collision
	{
		internal Collision(GameObject other)
		{
			gameObject = other;
		}

		public GameObject gameObject { get; private set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; }
		public Vector2 pixelOffset { get; set; }
	}

	public class Sprite : Object
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}

	/// <summary>Kept between runs in PlayerPrefs.txt in the working folder.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, int>();
					if (File.Exists(FileName))
					{
						foreach (string[] pair in File.ReadAllLines(FileName).Select(l => l.Split('=')).Where(p => p.Length == 2))
						{
							prefs[pair[0]] = int.Parse(pair[1]);
						}
					}
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Prefs.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		static void Save()
		{
			File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application
	{
		/// <summary>No store or browser here: the URL is printed.</summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL: " + url);
		}
	}
}
