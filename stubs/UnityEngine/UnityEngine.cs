// A plain stand-in for the Unity engine, which can't be had here: only the members that the
// scripts in src/ call, and Engine, the frame loop that the start (example/) and the tests run.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool running;
		internal static bool quit;
		internal static KeyCode pressed;

		// Empties the scene and sets the time back to 0.
		public static void Reset()
		{
			objects.Clear();
			running = quit = false;
			Time.time = Time.deltaTime = 0;
		}

		// Runs one frame of the given step with the given key pressed; false once Application.Quit
		// was called.
		public static bool Frame(float step, KeyCode key = KeyCode.None)
		{
			Time.deltaTime = step;
			Time.time += step;
			pressed = key;
			foreach (GameObject go in objects) {
				foreach (Component c in go.components) {
					(c as AudioSource)?.Advance(step);
				}
			}
			if (!running) {
				running = true;
				foreach (GameObject go in objects.ToArray()) {
					if (go.activeSelf) { go.Wake(); }
				}
			}
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					if (!go.activeSelf) { break; }
					if (!c.started) {
						c.started = true;
						Call(c, "Start");
					}
					Call(c, "Update");
				}
			}
			return !quit;
		}

		internal static void Call(Component c, string method)
		{
			c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
		}
	}

	public class GameObject
	{
		public string name;
		public Transform transform = new Transform();
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Unlike Unity, which runs Awake at once for a component added to an active object, this
		/// stub waits for the first frame or a later SetActive(true), so a component added to an
		/// already active object after the first frame never gets Awake.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) {
				if (c is T found) { return found; }
			}
			return null;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value && Engine.running) { Wake(); }
		}

		internal void Wake()
		{
			foreach (Component c in components.ToArray()) {
				if (!c.awake) {
					c.awake = true;
					Engine.Call(c, "Awake");
				}
			}
		}
	}

	public class Component
	{
		public GameObject gameObject;
		internal bool awake;
		internal bool started;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component { }

	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}

	// Holds the Euler angles it was made from.
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		/// <summary>
		/// Angles are kept as given, so negative ones stay negative here, unlike Unity, whose
		/// eulerAngles come back in the 0 to 360 range.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public static class Mathf
	{
		public static float SmoothStep(float from, float to, float t)
		{
			t = Math.Clamp(t, 0, 1);
			t = t * t * (3 - 2 * t);
			return from + (to - from) * t;
		}

		public static float Sin(float f)
		{
			return (float)Math.Sin(f);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get { return time; } }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return key == Engine.pressed;
		}
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }

		/// <summary>
		/// Unity ignores Quit in the editor; here it only sets a flag, and Engine.Frame returns
		/// false at the end of the frame in which it was called.
		/// </summary>
		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	// A silent clip of the given length in seconds.
	public class AudioClip
	{
		public float length;

		public AudioClip(float length)
		{
			this.length = length;
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float time;
		public bool isPlaying { get; private set; }
		float delay = float.NaN;

		public void PlayDelayed(float delay)
		{
			this.delay = delay;
		}

		internal void Advance(float step)
		{
			if (isPlaying) {
				time += step;
				isPlaying = time < clip.length;
			} else if (delay >= 0) {
				delay -= step;
				isPlaying = delay < 0;
			}
		}
	}

	public class Animator : Component
	{
		public float speed = 1;
	}

	public class Camera : Component { }

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		public Color color;
		public Texture mainTexture;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Texture { }

	// A blank placeholder that only records that it plays.
	public class MovieTexture : Texture
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class MultilineAttribute : Attribute { }
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
