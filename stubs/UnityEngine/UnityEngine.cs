// Stand-in for the game engine (namespace UnityEngine), which is not rebuilt here: only the members that the
// scripts in src/ call, and Engine, the host's part, which plays their frames as the engine would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's part: plays a frame of every live object's behaviours.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> added = new List<MonoBehaviour>();
		internal static bool loading;
		// What the last frame drew, a line a control
		public static readonly List<string> drawn = new List<string>();
		// The text of the button that the host presses in the next frame
		public static string button;

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			drawn.Clear();
			MonoBehaviour[] fresh = added.ToArray();
			added.Clear();
			call(fresh, "Awake");
			call(fresh, "Start");
			MonoBehaviour[] live = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();
			call(live, "Update");
			call(live, "OnGUI");
			Input.inputString = "";
			Input.buttonsHeld.Clear();
			Event.current = new Event();
			button = null;
			if (loading)
			{
				objects.RemoveAll(o => !o.kept);
				loading = false;
			}
		}

		// A new start of the program: no object is left and the time is 0.
		public static void Restart()
		{
			objects.Clear();
			added.Clear();
			loading = false;
			Time.time = 0;
			Application.loadedLevelName = "";
		}

		static void call(MonoBehaviour[] behaviours, string name)
		{
			foreach (MonoBehaviour behaviour in behaviours)
			{
				MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (method != null)
					method.Invoke(behaviour, null);
			}
		}
	}

	public class Object
	{
		public string name;

		// Keeps the object, or a component's object, when a level loads
		public static void DontDestroyOnLoad(Object target)
		{
			Component component = target as Component;
			(component != null ? component.gameObject : (GameObject)target).kept = true;
		}

		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(required.type.IsInstanceOfType))
					AddComponent(required.type);
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour)
				Engine.added.Add((MonoBehaviour)component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Light light { get { return gameObject.GetComponent<Light>(); } }
	}

	public class MonoBehaviour : Component { }

	// Stands in for the sound device: a line names each clip as it starts to play.
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool playOnAwake;
		public bool loop;

		public void Play() { Debug.Log("Playing " + clip); }

		public void PlayOneShot(AudioClip clip) { Debug.Log("Playing " + clip); }
	}

	public class AudioClip : Object { public float length; }

	public class Light : Component { public float intensity; }

	public static class Application
	{
		public static string loadedLevelName = "";

		// The level's scene is not here: at the end of the frame only the objects kept by DontDestroyOnLoad are left.
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Debug.Log("Loading level " + name);
			Engine.loading = true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	// Kept in a file of KEY=VALUE lines, so that a second start reads what the first saved.
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, string> read()
		{
			if (!File.Exists(path))
				return new Dictionary<string, string>();
			return File.ReadAllLines(path).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);
		}

		public static string GetString(string key)
		{
			string value;
			return read().TryGetValue(key, out value) ? value : "";
		}

		public static int GetInt(string key)
		{
			int value;
			int.TryParse(GetString(key), out value);
			return value;
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> prefs = read();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Mathf
	{
		static readonly System.Random shuffle = new System.Random(0);
		static readonly int[] permutation = Enumerable.Range(0, 256).OrderBy(i => shuffle.Next()).ToArray();

		public static float Floor(float f) { return (float)Math.Floor(f); }

		public static float Ceil(float f) { return (float)Math.Ceiling(f); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Max(0f, Math.Min(1f, t)); }

		// Gradient noise: the corners of the unit square around (x, y) each give a gradient, blended by a smooth fade.
		public static float PerlinNoise(float x, float y)
		{
			int cornerX = (int)Math.Floor(x), cornerY = (int)Math.Floor(y);
			x -= cornerX;
			y -= cornerY;
			float u = fade(x), v = fade(y);
			float bottom = Lerp(gradient(cornerX, cornerY, x, y), gradient(cornerX + 1, cornerY, x - 1, y), u);
			float top = Lerp(gradient(cornerX, cornerY + 1, x, y - 1), gradient(cornerX + 1, cornerY + 1, x - 1, y - 1), u);
			// From -1..1 to 0..1
			return Lerp(0f, 1f, (Lerp(bottom, top, v) + 1) / 2);
		}

		static float fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }

		static float gradient(int cornerX, int cornerY, float x, float y)
		{
			int hash = permutation[(permutation[cornerX & 255] + cornerY) & 255];
			return ((hash & 1) == 0 ? x : -x) + ((hash & 2) == 0 ? y : -y);
		}
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool showCursor = true;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		// The text typed this frame
		public static string inputString = "";
		public static readonly List<int> buttonsHeld = new List<int>();

		public static bool GetMouseButton(int button) { return buttonsHeld.Contains(button); }
	}

	public enum EventType { Repaint, keyDown }

	public enum KeyCode { None, Return, KeypadEnter }

	public class Event
	{
		public static Event current = new Event();
		public EventType type;
		public KeyCode keyCode;

		// The mouse as the GUI counts it, y down from the top of the screen
		public Vector2 mousePosition { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(); } }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }

		public override string ToString() { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
	}

	public class GUIStyle { }

	public class GUISkin : Object { }

	public class Texture : Object { public int width, height; }

	public class GUILayoutOption { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type) { this.type = type; }
	}

	public class RPC : Attribute { }

	// GUI and GUILayout stand in for the renderer: each control that draws adds a line to Engine.drawn.
	public static class GUI
	{
		public static GUISkin skin;

		public static void FocusControl(string name) { }

		public static void SetNextControlName(string name) { }

		public static void Label(Rect position, Texture image) { Engine.drawn.Add("Label " + position + " " + image); }

		public static void Box(Rect position, Texture image, GUIStyle style) { Engine.drawn.Add("Box " + position + " " + image); }

		public static string TextField(Rect position, string text, int maxLength)
		{
			Engine.drawn.Add("TextField " + position + " " + text);
			return text;
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }

		public static void EndArea() { }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { return scrollPosition; }

		public static void EndScrollView() { }

		public static void FlexibleSpace() { }

		public static void BeginHorizontal() { }

		public static void EndHorizontal() { }

		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }

		public static void Label(string text, GUIStyle style) { Engine.drawn.Add("Label " + text); }

		public static string TextField(string text)
		{
			text += Input.inputString;
			Engine.drawn.Add("TextField " + text);
			return text;
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Engine.drawn.Add("Button " + text);
			return text == Engine.button;
		}
	}
}
