// Stand-in for Unity's Time, Application, Input, PlayerPrefs, Random, AudioListener and Social.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>The frame's length times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		/// <summary>The sum of deltaTime since the start.</summary>
		public static float time { get { return (float)elapsed; } }
		internal static double elapsed;
	}

	public static class Application
	{
		/// <summary>Destroys every scene object at the end of the frame and builds scene index.</summary>
		public static void LoadLevel(int index)
		{
			Host.pendingScene = index;
		}

		public static void Quit()
		{
			Host.quit = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Input
	{
		public static Vector3 acceleration;

		public static bool GetKeyDown(KeyCode key)
		{
			return Host.keysDown.Contains(key);
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>From min up to max, max excluded.</summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		/// <summary>From min up to max, max included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1));
		}
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;
	}

	/// <summary>Hands each call on to the active platform; until one is activated nobody is signed in.</summary>
	public static class Social
	{
		internal static readonly ISocialPlatform Offline = new OfflinePlatform();

		public static ISocialPlatform Active { get; set; } = Offline;
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		class OfflinePlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }

			public void Authenticate(Action<bool> callback)
			{
				callback(false);
			}

			public void ReportScore(long score, string board, Action<bool> callback)
			{
				callback(false);
			}
		}
	}
}
