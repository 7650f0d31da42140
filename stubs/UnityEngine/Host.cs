// Stand-in for the Unity player loop. Not Unity API: the host program (the example and the tests)
// builds the scenes, runs frames and presses keys through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Builds scene n, as Unity loads it, when Application.LoadLevel(n) takes effect.</summary>
		public static Action<int> sceneBuilder;
		/// <summary>Runs each frame before Update, where Unity's physics reports contacts.</summary>
		public static Action physics;
		/// <summary>Set when the game asked to quit.</summary>
		public static bool quit;

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroys = new List<Object>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static int pendingScene = -1;
		static int frame;

		/// <summary>The objects in the scene, in the order they were made.</summary>
		public static IReadOnlyList<GameObject> objects { get { return scene; } }

		/// <summary>Takes a GameObject and its children out of the scene, as an asset (a prefab).</summary>
		public static void Asset(GameObject asset)
		{
			asset.inScene = false;
			scene.Remove(asset);
			foreach (Transform child in asset.transform) Asset(child.gameObject);
		}

		/// <summary>Presses a key for the next frame.</summary>
		public static void Press(KeyCode key)
		{
			keysDown.Add(key);
		}

		/// <summary>Runs one frame of the given length.</summary>
		public static void Frame(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.elapsed += Time.deltaTime;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.started && Runs(b))
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
			if (physics != null) physics();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Runs(b)) Call(b, "Update", null);
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.owner.destroyed && frame >= c.wakeFrame && Time.elapsed >= c.wakeTime - 1e-6 && !Step(c)) coroutines.Remove(c);
			keysDown.Clear();
			foreach (Object o in destroys.ToArray()) Remove(o);
			destroys.Clear();
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				Unload();
				sceneBuilder(index);
			}
			coroutines.RemoveAll(c => c.owner.destroyed);
		}

		/// <summary>Clears the scene and every stand-in's state, as at a fresh start of the game.</summary>
		public static void Reset()
		{
			Unload();
			coroutines.Clear();
			destroys.Clear();
			keysDown.Clear();
			pendingScene = -1;
			frame = 0;
			quit = false;
			physics = null;
			sceneBuilder = null;
			Time.elapsed = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.acceleration = new Vector3(0, 0, 0);
			PlayerPrefs.DeleteAll();
			AudioListener.pause = false;
			AudioListener.volume = 1;
			Social.Active = Social.Offline;
			PlayGamesPlatform.Reset();
		}

		/// <summary>Destroys every scene object.</summary>
		static void Unload()
		{
			foreach (GameObject g in scene.ToArray()) Remove(g);
			behaviours.Clear();
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;
		}

		static void Remove(Object o)
		{
			if (o.destroyed) return;
			o.destroyed = true;
			GameObject g = o as GameObject;
			if (ReferenceEquals(g, null))
			{
				((Component)o).gameObject.components.Remove((Component)o);
				return;
			}
			scene.Remove(g);
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform child in g.transform) Remove(child.gameObject);
		}

		internal static void Call(MonoBehaviour b, string method, object argument)
		{
			Type[] types = argument == null ? Type.EmptyTypes : new[] { argument.GetType() };
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
			if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
		}

		/// <summary>Resumes a coroutine; false once it has ended.</summary>
		internal static bool Step(Coroutine c)
		{
			if (!c.routine.MoveNext()) return false;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.wakeFrame = frame + 1;
			c.wakeTime = wait == null ? 0 : Time.elapsed + wait.seconds;
			return true;
		}
	}
}
