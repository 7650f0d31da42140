// Stand-in for Unity's sound, canvas, physics and coroutine types. Nothing plays, draws or moves:
// a played clip is printed, the rest only holds the state the scripts set.
using System;
using System.Collections;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (!AudioListener.pause) Console.WriteLine("sound: " + clip.name);
		}
	}

	public class Canvas : Behaviour
	{
	}

	public class Collider2D : Behaviour
	{
	}

	public class Rigidbody2D : Component
	{
	}

	public class DistanceJoint2D : Behaviour
	{
	}

	public class HingeJoint2D : Behaviour
	{
	}

	/// <summary>A contact, as the host's physics reports it: gameObject is the other object.</summary>
	public class Collision2D
	{
		public readonly GameObject gameObject;

		public Collision2D(GameObject gameObject)
		{
			this.gameObject = gameObject;
		}
	}

	/// <summary>Resumes a coroutine once the time has passed, in scaled time.</summary>
	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal int wakeFrame;
		internal double wakeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}
}
