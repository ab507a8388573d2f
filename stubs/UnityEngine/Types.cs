// Stand-in for the Unity engine (not the engine): values, settings, input and the components with no
// behaviour of their own that the scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion
	{
		/// <summary>
		/// Gives the all-zero struct, whereas Unity's identity has w = 1.
		/// </summary>
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color clear => new Color(0, 0, 0, 0);
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}

	public static class Random
	{
		private static System.Random random = new System.Random();
		public static float value => (float)random.NextDouble();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time
	{
		/// <summary>
		/// Host.Frame sets both values: deltaTime is always one over targetFrameRate, and time
		/// grows by that amount, not by measured real time as in Unity.
		/// </summary>
		public static float deltaTime;
		public static float time;
	}

	public static class Screen
	{
		public static int width = 480, height = 720;
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		/// <summary>
		/// Host takes its frame length and its frames per second from this value of 30; in Unity
		/// the default is -1, meaning the platform's own rate.
		/// </summary>
		public static int targetFrameRate = 30;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
	}

	/// <summary>Kept in memory; Save writes them to file when the host has loaded them from one.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values = new Dictionary<string, object>();
		private static string file;

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return values.GetValueOrDefault(key) is int i ? i : 0; }
		public static float GetFloat(string key) { return values.GetValueOrDefault(key) is float f ? f : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		public static void Load(string path)
		{
			file = path;
			foreach (string[] line in File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split(' ')) : new string[0][])
				values[line[1]] = line[0] == "float" ? (object)float.Parse(line[2], CultureInfo.InvariantCulture) : int.Parse(line[2]);
		}

		public static void Save()
		{
			if (file != null)
				File.WriteAllLines(file, values.Select(v => (v.Value is float ? "float " : "int ") + v.Key + " " + ((IFormattable)v.Value).ToString(null, CultureInfo.InvariantCulture)));
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>Taps come from Host.Tap as touches; there is no mouse.</summary>
	public static class Input
	{
		internal static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Vector3 mousePosition;
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return false; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor;
		public float aspect => Screen.width / (float)Screen.height;
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			return new Vector3(transform.position.x + (point.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
				transform.position.y + (point.y / Screen.height - 0.5f) * 2 * orthographicSize, transform.position.z + point.z);
		}
	}

	public class Canvas : Behaviour { }

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color;
	}

	/// <summary>A circle on the x-y plane.</summary>
	public class Collider2D : Behaviour
	{
		public float radius = 0.5f;

		internal bool Overlaps(Collider2D other)
		{
			float dx = transform.position.x - other.transform.position.x, dy = transform.position.y - other.transform.position.y;
			return dx * dx + dy * dy < (radius + other.radius) * (radius + other.radius);
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Prints a line instead of playing sound, and only while AudioListener.pause is false.
		/// </summary>
		public void Play()
		{
			if (!AudioListener.pause)
				Console.WriteLine("[AudioSource] Play on " + name);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color;
	}
}
