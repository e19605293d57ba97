// Stand-in for Unity's runtime services: time, input, application, preferences, logging, audio, animation, camera.
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { Space, Escape }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>Keys held and touches of this frame, set by the host.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode> ();

		public static bool GetKey (KeyCode key) => held.Contains (key);
	}

	public static class Application
	{
		public static int loadedLevel;

		/// <summary>The scene is loaded at the end of this frame.</summary>
		public static void LoadLevel (int index) => Engine.pending = index;

		public static void LoadLevel (string name) => LoadLevel (Engine.scenes.FindIndex (s => s.name == name));

		public static void OpenURL (string url) => Engine.Print ("open " + url);

		public static void Quit ()
		{
			Engine.quit = true;
			Engine.Print ("quit");
		}
	}

	public class WWW
	{
		public static string EscapeURL (string s) => WebUtility.UrlEncode (s);
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue) => ints.GetValueOrDefault (key, defaultValue);

		public static void SetInt (string key, int value) => ints[key] = value;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.Error.WriteLine (message);

		public static void DrawRay (Vector3 start, Vector3 dir, Color color) => Console.Error.WriteLine ("ray " + start + " " + dir);
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool playing;
		float startTime;

		/// <summary>A clip that does not loop ends after its length in scaled time; a source without a clip plays until stopped.</summary>
		public bool isPlaying => playing && (clip == null || loop || Engine.time - startTime < clip.length);

		public void Play ()
		{
			playing = true;
			startTime = Engine.time;
			Engine.Print ("sound " + name);
		}

		public void PlayOneShot (AudioClip sound) => Engine.Print ("sound " + name + " " + sound.name);

		public void Stop () => playing = false;
	}

	public class Animator : Behaviour
	{
		/// <summary>The state last played, for the host to show.</summary>
		public string state;

		public void Play (string stateName)
		{
			state = stateName;
			Engine.Print ("animation " + name + " " + stateName);
		}
	}

	public class Camera : Behaviour
	{
	}
}
