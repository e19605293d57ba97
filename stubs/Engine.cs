// Stand-in for the Unity player loop: the host registers scenes, loads them and runs frames of 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
	public static class Engine
	{
		public const float frameTime = 0.02f;
		public static readonly List<(string name, Action build)> scenes = new List<(string, Action)> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static bool quit;
		internal static readonly List<Routine> routines = new List<Routine> ();
		internal static int frame, pending = -1;
		internal static float time;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public float wait;
		}

		/// <summary>What a player would see or hear, one line on standard output.</summary>
		public static void Print (string line) => Console.WriteLine (line);

		public static void Step (float seconds)
		{
			for (int i = (int)Math.Round (seconds / frameTime); i > 0 && !quit; i--)
				Frame ();
		}

		/// <summary>Start of new behaviours (before their first FixedUpdate, as in Unity), one fixed step unless paused, Update, coroutines, then a pending scene load.</summary>
		static void Frame ()
		{
			frame++;
			Time.deltaTime = frameTime * Time.timeScale;
			time += Time.deltaTime;
			foreach (var b in Behaviours ().Where (b => !b.started && Live (b))) {
				b.started = true;
				Call (b, "Start", null);
			}
			if (Time.timeScale > 0) {
				Send ("FixedUpdate");
				Physics.Step ();
			}
			Send ("Update");
			foreach (var r in routines.ToArray ()) {
				if (!routines.Contains (r) || r.frame == frame)
					continue; // stopped meanwhile, or started this frame
				if (!r.owner || !r.owner.gameObject.activeInHierarchy)
					routines.Remove (r);
				else if ((r.wait -= Time.deltaTime) <= 1e-4f)
					Resume (r);
			}
			if (pending >= 0)
				Load (pending);
		}

		static void Load (int index)
		{
			pending = -1;
			foreach (var g in objects.ToArray ())
				Object.Destroy (g);
			routines.Clear ();
			Application.loadedLevel = index;
			Print ("scene " + scenes[index].name);
			scenes[index].build ();
		}

		static IEnumerable<MonoBehaviour> Behaviours () => objects.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ();

		static void Send (string method)
		{
			foreach (var b in Behaviours ().Where (b => b.started))
				Call (b, method, null);
		}

		static bool Live (MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

		/// <summary>Calls a script's method by name, as Unity calls its messages, on enabled behaviours of active objects.</summary>
		internal static bool Call (MonoBehaviour b, string method, object value)
		{
			var m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || !Live (b))
				return false;
			var p = m.GetParameters ();
			m.Invoke (b, p.Length == 0 ? null : new[] { value is string s && p[0].ParameterType != typeof (string) ? Convert.ChangeType (s, p[0].ParameterType) : value });
			return true;
		}

		internal static void Resume (Routine r)
		{
			if (!r.body.MoveNext ())
				routines.Remove (r);
			else
				r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
		}
	}
}
