// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): the members the scripts in src/ call, plus AddComponent for
// the host that builds the scenes. No renderer: a Transform is a position, a scale and a heading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null and converts to false.
		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// Only a GameObject can be copied here, and the rotation is ignored; Unity also
			// accepts a component, copying its whole object, and applies the rotation.
			GameObject copy = ((GameObject)(Object)original).Clone();
			copy.transform.position = position;
			return (T)(Object)copy;
		}

		public static void Destroy(Object obj, float t)
		{
			// Destroying a component throws an InvalidCastException here, where Unity removes just
			// that component.
			SceneManager.Destroy((GameObject)obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			SceneManager.Remove((GameObject)obj);
		}

		/// <summary>The scene's active objects only, as in Unity.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only GameObjects are searched, so asking for a component type gives an empty array,
			// unlike Unity.
			return SceneManager.objects.Where(o => o.activeSelf).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }
		public HideFlags hideFlags { get; set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			foreach (Type type in components)
			{
				AddComponent(type);
			}
			SceneManager.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			// Unlike Unity, deactivating an object calls no OnDisable and activating it calls no
			// OnEnable.
			activeSelf = value;
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			if (destroyed)
			{
				throw new NullReferenceException("The GameObject '" + name + "' has been destroyed but you are still trying to access it.");
			}
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public void SendMessage(string methodName)
		{
			// A method that no script has is silently skipped, while Unity by default logs an
			// error for a message with no receiver.
			foreach (MonoBehaviour script in Scripts())
			{
				script.Call(methodName);
			}
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			foreach (Component component in components)
			{
				component.destroyed = true;
			}
		}

		internal List<MonoBehaviour> Scripts()
		{
			return components.OfType<MonoBehaviour>().ToList();
		}

		/// <summary>An active copy in the scene, each component copied with its field values.</summary>
		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name + "(Clone)");
			copy.components.Clear();
			foreach (Component component in components)
			{
				Component clone = component.CopyTo(copy);
				copy.components.Add(clone);
				if (clone is Transform t)
				{
					copy.transform = t;
				}
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}

		internal Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			if (copy is MonoBehaviour script)
			{
				script.started = false;
			}
			return copy;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				bool was = isEnabled;
				isEnabled = value;
				if (was && !value && gameObject.activeSelf)
				{
					(this as MonoBehaviour)?.Call("OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Calls the method after that much scaled game time.</summary>
		public void Invoke(string methodName, float time)
		{
			SceneManager.invokes.Add(new SceneManager.Timer { target = this, method = methodName, due = Time.time + time });
		}

		public void CancelInvoke(string methodName)
		{
			SceneManager.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName);
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}

		/// <summary>Calls a script's method by name, if it has one; an exception is logged and the frame goes on.</summary>
		internal void Call(string method, params object[] args)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null)
			{
				return;
			}
			try
			{
				info.Invoke(this, info.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + GetType().Name + "." + method + ")");
			}
		}
	}

	public class Transform : Component
	{
		// Degrees about the vertical axis; 0 faces +z, 90 faces +x.
		float heading;

		public Vector3 position { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Vector3 forward
		{
			get
			{
				double r = heading * Math.PI / 180;
				return new Vector3((float)Math.Sin(r), 0, (float)Math.Cos(r));
			}
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World)
			{
				position = position + translation;
				return;
			}
			Vector3 f = forward;
			position = position + f * translation.z + new Vector3(f.z, 0, -f.x) * translation.x + Vector3.up * translation.y;
		}

		public void Rotate(Vector3 axis, float angle)
		{
			// Only the y part of the axis turns the heading, so turns about x or z are dropped,
			// unlike Unity.
			heading += axis.y * angle;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.x != 0 || d.z != 0)
			{
				heading = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
			}
		}
	}
}
