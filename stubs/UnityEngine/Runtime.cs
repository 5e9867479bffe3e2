// Stand-in for the Unity engine: time, input, screen, level loading, saved prefs, random numbers,
// logging, assets and the attributes the scripts carry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime = 0.02f, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	/// <summary>The host sets the pointer (bottom-left origin) and the tilt; Engine.Press and Release work the button.</summary>
	public static class Input
	{
		public static Vector3 mousePosition, acceleration;
		internal static bool held, down, up;

		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	public static class Application
	{
		public static bool isPlaying => true;
		public static int loadedLevel => 0;

		/// <summary>At the end of the frame every object not kept is destroyed and the level is built again.</summary>
		public static void LoadLevel(int index) => Engine.loadPending = true;
	}

	/// <summary>Kept in memory for the life of the program.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();
		public static int GetInt(string key) => values.TryGetValue(key, out object v) ? (int)v : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out object v) ? (float)v : 0;
		public static string GetString(string key) => values.TryGetValue(key, out object v) ? (string)v : "";
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
	}

	/// <summary>Setting the seed makes a run repeatable.</summary>
	public static class Random
	{
		static int start = Environment.TickCount;
		static System.Random numbers = new System.Random(start);

		public static int seed
		{
			get => start;
			set
			{
				start = value;
				numbers = new System.Random(value);
			}
		}

		/// <summary>max is excluded.</summary>
		public static int Range(int min, int max) => numbers.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>Editor drawing: does nothing here.</summary>
	public static class Gizmos
	{
		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public static class Resources
	{
		/// <summary>What the host registered under the name with Engine.AddResource.</summary>
		public static T Load<T>(string path) where T : Object => Engine.resources.TryGetValue(path, out Object o) ? (T)o : null;
	}

	public enum SendMessageOptions
	{
		RequireReceiver, DontRequireReceiver
	}

	public class HideInInspector : Attribute
	{
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}
