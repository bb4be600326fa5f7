// Stand-in for the Unity engine's value types and clocks (Vector3, Vector2, Quaternion, Mathf,
// Random, Time, Space, HideFlags): the members the scripts in src/ call.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward
		{
			get { return new Vector3(0, 0, 1); }
		}

		public static Vector3 up
		{
			get { return new Vector3(0, 1, 0); }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator -(Vector3 a)
		{
			return new Vector3(-a.x, -a.y, -a.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a)
		{
			return a * d;
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float length = d.magnitude;
			if (length <= maxDistanceDelta || length == 0)
			{
				return target;
			}
			return current + d * (maxDistanceDelta / length);
		}

		public override string ToString()
		{
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Quaternion
	{
		/// <summary>
		/// This Quaternion has no components, so identity and every rotation are the same empty
		/// value and nothing turns by it, unlike Unity, whose identity is (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Max(float a, float b)
		{
			return Math.Max(a, b);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>The top is excluded.</summary>
		public static int Range(int min, int max)
		{
			return max > min ? random.Next(min, max) : min;
		}

		/// <summary>Both ends are included.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.magnitude <= 1)
					{
						return v;
					}
				}
			}
		}
	}

	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		/// <summary>The frame's length times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		/// <summary>Scaled game time since the start; Invoke and Destroy count in it.</summary>
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public enum Space
	{
		World,
		Self
	}

	public enum HideFlags
	{
		HideAndDontSave = 61
	}
}
