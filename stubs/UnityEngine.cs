// Stand-in for the Unity engine (UnityEngine), which cannot run here: only the members that the game scripts
// and the engine's part (the example program and the tests) call. PlayerPrefs keeps its ints in a text file
// between runs, GUI.Label writes its text as a line (the stand-in's screen), and a loaded scene is only named.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Only null is false here; in Unity a destroyed object is false too.
		/// </summary>
		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}
	}

	public class GameObject : Object
	{
		public Transform transform = new Transform();

		private List<MonoBehaviour> components = new List<MonoBehaviour>();

		/// <summary>
		/// Runs no Awake here, unlike Unity's AddComponent.
		/// </summary>
		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// Calls the method of that name, public or private, on each script of this object, as Unity does.
		public void SendMessage(string methodName)
		{
			foreach (var component in components)
			{
				var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A message nobody takes is dropped silently; Unity logs an error by default.
				if (method != null)
				{
					method.Invoke(component, null);
				}
			}
		}
	}

	public class MonoBehaviour : Object
	{
		public GameObject gameObject { get; internal set; }
	}

	public class Transform
	{
		public Vector3 position;
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public override string ToString()
		{
			return $"({x}, {y}, {z})";
		}
	}

	public struct Rect
	{
		// The stand-in's screen is a column of lines, so where a label stands is not kept.
		public Rect(float x, float y, float width, float height)
		{
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public static Color blue { get { return new Color { b = 1f, a = 1f }; } }
	}

	public enum TextAnchor
	{
		MiddleLeft
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		public static void Label(Rect position, string text)
		{
			System.Console.WriteLine(text);
		}
	}

	public static class Mathf
	{
		public static float Round(float f)
		{
			// + 0f makes a rounded -0 a plain 0, which is how Unity's runtime prints it.
			return (float)System.Math.Round(f) + 0f;
		}
	}

	public static class Time
	{
		// Read in FixedUpdate, where it is the fixed step.
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class PlayerPrefs
	{
		// key=value lines in the current folder, read back on the next run.
		public const string FileName = "playerprefs.txt";

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			var prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(FileName, prefs.Select(pref => pref.Key + "=" + pref.Value));
		}

		private static Dictionary<string, int> Read()
		{
			var prefs = new Dictionary<string, int>();
			if (File.Exists(FileName))
			{
				foreach (var line in File.ReadAllLines(FileName))
				{
					var pair = line.Split('=');
					prefs[pair[0]] = int.Parse(pair[1]);
				}
			}
			return prefs;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get { return SceneManager.loadedSceneName; } }

		public static void LoadLevel(string name)
		{
			SceneManager.LoadScene(name);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static string loadedSceneName;

		public static void LoadScene(string sceneName)
		{
			loadedSceneName = sceneName;
		}
	}
}

namespace UnityEngine.UI
{
	// Only a field type of the scripts.
	public class Text : MonoBehaviour
	{
	}
}
