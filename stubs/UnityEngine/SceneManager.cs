// Stand-in for the Unity engine's scene loading and frame loop (UnityEngine.SceneManagement):
// the scene's objects, frames, Invoke timers, delayed Destroy, and plain physics (contacts between
// Rigidbodies whose centres come within 2 units, gravity down to y = 0). AddScene and RunFrame are
// for the host, which builds the scenes in code and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single
	}

	public static class SceneManager
	{
		internal sealed class Timer
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		const float ContactDistance = 2f;
		const float Gravity = 9.81f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		static readonly Dictionary<GameObject, float> destroys = new Dictionary<GameObject, float>();
		static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>Registers the code that builds a scene, as the build settings list the editor's scenes.</summary>
		public static void AddScene(string sceneName, Action build)
		{
			scenes[sceneName] = build;
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!scenes.TryGetValue(sceneName, out Action build))
			{
				throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
			}
			// The old scene goes and the new one is built at once, within this call, while Unity
			// finishes a Single load only in the next frame.
			foreach (GameObject o in objects.ToList())
			{
				Remove(o);
			}
			contacts.Clear();
			build();
		}

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void RunFrame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;
			foreach (MonoBehaviour script in Scripts())
			{
				if (!script.started && Runs(script))
				{
					script.started = true;
					script.Call("Start");
				}
			}
			foreach (MonoBehaviour script in Scripts())
			{
				if (script.started && Runs(script))
				{
					script.Call("Update");
				}
			}
			Timer timer;
			while ((timer = invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).FirstOrDefault()) != null)
			{
				invokes.Remove(timer);
				timer.target.Call(timer.method);
			}
			// Contacts and gravity come after Update here; Unity runs its physics and collision
			// messages before Update.
			Touch();
			Fall();
			foreach (GameObject o in destroys.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
			{
				Remove(o);
			}
		}

		internal static void Destroy(GameObject o, float due)
		{
			destroys[o] = due;
		}

		/// <summary>Takes the object out of the scene at once; its scripts get OnDisable.</summary>
		internal static void Remove(GameObject o)
		{
			if (o.destroyed)
			{
				return;
			}
			if (o.activeSelf)
			{
				foreach (MonoBehaviour script in o.Scripts().Where(s => s.enabled))
				{
					script.Call("OnDisable");
				}
			}
			// Removal sends no OnDestroy, which Unity calls on a destroyed object's scripts.
			o.MarkDestroyed();
			objects.Remove(o);
			invokes.RemoveAll(i => ReferenceEquals(i.target.gameObject, o));
			destroys.Remove(o);
		}

		static List<MonoBehaviour> Scripts()
		{
			return objects.Where(o => o.activeSelf).SelectMany(o => o.Scripts()).ToList();
		}

		static bool Runs(MonoBehaviour script)
		{
			return script.enabled && script.gameObject.activeSelf && !script.gameObject.destroyed;
		}

		static List<GameObject> Bodies()
		{
			return objects.Where(o => o.activeSelf && o.GetComponent<Rigidbody>() != null).ToList();
		}

		static void Touch()
		{
			List<GameObject> bodies = Bodies();
			HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
			for (int i = 0; i < bodies.Count; i++)
			{
				for (int j = i + 1; j < bodies.Count; j++)
				{
					if (Vector3.Distance(bodies[i].transform.position, bodies[j].transform.position) < ContactDistance)
					{
						touching.Add((bodies[i], bodies[j]));
					}
				}
			}
			foreach ((GameObject a, GameObject b) in touching.Except(contacts).ToList())
			{
				Send(a, b, "OnCollisionEnter");
			}
			foreach ((GameObject a, GameObject b) in contacts.Except(touching).ToList())
			{
				if (!a.destroyed && !b.destroyed)
				{
					Send(a, b, "OnCollisionExit");
				}
			}
			contacts = touching;
		}

		static void Send(GameObject a, GameObject b, string message)
		{
			foreach (MonoBehaviour script in a.Scripts())
			{
				script.Call(message, new Collision(b));
			}
			foreach (MonoBehaviour script in b.Scripts())
			{
				script.Call(message, new Collision(a));
			}
		}

		static void Fall()
		{
			foreach (GameObject o in Bodies())
			{
				Rigidbody body = o.GetComponent<Rigidbody>();
				Vector3 p = o.transform.position;
				if (!body.useGravity || p.y <= 0)
				{
					body.fallSpeed = 0;
					continue;
				}
				body.fallSpeed += Gravity * Time.deltaTime;
				p.y = Math.Max(0, p.y - body.fallSpeed * Time.deltaTime);
				o.transform.position = p;
			}
		}
	}
}
