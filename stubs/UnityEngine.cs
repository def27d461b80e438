// Stand-in for the Unity engine: a plain replacement with only the members that the game's
// scripts call. It is not the engine; it lets the scripts build and run on .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace UnityEngine
{
	public enum HideFlags
	{
		HideAndDontSave
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		IPhonePlayer,
		LinuxPlayer
	}

	public class Coroutine
	{
	}

	public class Texture2D
	{
	}

	public class MonoBehaviour
	{
		/// <summary>
		/// Runs the routine to its end before it returns. Each step is one frame of about 1/60 s of
		/// real time, and Time.deltaTime is set to the time that passed, scaled by Time.timeScale.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Stopwatch frame = Stopwatch.StartNew();
			while (routine.MoveNext())
			{
				Time.WaitFrame(frame);
			}
			return new Coroutine();
		}

		/// <summary>
		/// Calls the component's method of that name, public or not, as the engine sends its messages.
		/// </summary>
		public void SendMessage(string methodName)
		{
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
		}
	}

	public class GameObject
	{
		public HideFlags hideFlags;

		public GameObject(string name)
		{
		}

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			return new T();
		}
	}

	/// <summary>
	/// Kept in memory for the life of the process.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values = new Dictionary<string, object>();

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			return values.TryGetValue(key, out object value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static int GetInt(string key, int defaultValue)
		{
			return values.TryGetValue(key, out object value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
		}

		public static void Save()
		{
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return Math.Clamp(value, min, max);
		}
	}

	public static class Time
	{
		public static float deltaTime = 0f;
		public static float timeScale = 1f;

		/// <summary>
		/// The stand-in's own, not the engine's: one frame. It waits about 1/60 s of real time and
		/// sets deltaTime to the time that passed since the frame clock started, times timeScale.
		/// </summary>
		public static void WaitFrame(Stopwatch frame)
		{
			Thread.Sleep(1000 / 60);
			deltaTime = (float)frame.Elapsed.TotalSeconds * timeScale;
			frame.Restart();
		}
	}

	/// <summary>
	/// This machine's values; a test may set others.
	/// </summary>
	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	}

	/// <summary>
	/// This machine's values (it has no graphics card); a test may set others.
	/// </summary>
	public static class SystemInfo
	{
		public static string operatingSystem = RuntimeInformation.OSDescription;
		public static string deviceUniqueIdentifier = Environment.MachineName;
		public static string graphicsDeviceName = "Null Device";
		public static string graphicsDeviceVendor = string.Empty;
	}

	public static class QualitySettings
	{
		private static int level = 0;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
		}

		public static int GetQualityLevel()
		{
			return level;
		}
	}

	public static class Screen
	{
		public static int width = 0;
		public static int height = 0;
		public static bool fullScreen = false;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
