// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public string name;
		bool destroyed;

		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		/// <summary>
		/// Destroy acts at once here, removing the object, its children and its components before
		/// returning, whereas Unity defers it to the end of the frame.
		/// </summary>
		public static void Destroy (Object o)
		{
			if (o is GameObject g) {
				foreach (var child in Engine.objects.Where (c => c.transform.parent == g.transform).ToArray ())
					Destroy (child);
				Engine.objects.Remove (g);
				g.components.ForEach (c => c.destroyed = true);
			} else if (o is Component c)
				c.gameObject.components.Remove (c);
			if (o != null)
				o.destroyed = true;
		}
	}

	public class GameObject : Object
	{
		/// <summary>
		/// Any tag string is accepted in this stub, whereas Unity throws for an undefined tag.
		/// </summary>
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) => activeSelf = value;

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new()
		{
			// This stub never calls Awake or OnEnable, while Unity calls them during AddComponent
			// on an active object.
			var c = new T { gameObject = this, name = name };
			components.Add (c);
			return c;
		}

		public void SendMessage (string methodName, SendMessageOptions options) => SendMessage (methodName, null, options);

		/// <summary>Calls the method on every behaviour of this object that has it; a typed value is converted to its parameter.</summary>
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var b in components.OfType<MonoBehaviour> ().ToArray ())
				received |= Engine.Call (b, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log ("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);

		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		public Component GetComponent (string type) => gameObject.components.FirstOrDefault (c => c.GetType ().Name == type);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield at once; Engine resumes it on later frames.</summary>
		public void StartCoroutine (IEnumerator routine)
		{
			var r = new Engine.Routine { owner = this, body = routine, frame = Engine.frame };
			Engine.routines.Add (r);
			Engine.Resume (r);
		}

		public void StopAllCoroutines () => Engine.routines.RemoveAll (r => r.owner == this);
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 localEulerAngles {
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler (value.x, value.y, value.z);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value;
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.rotation * localPosition + parent.position;
			set => localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position);
		}

		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;
	}
}
