// Stand-in for Unity's physics: box colliders, raycasts, trigger enter, Rigidbody fall, CharacterController on the plane y = 0.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>An axis-aligned box of this size around the transform's position.</summary>
	public class Collider : Component
	{
		public Vector3 size = new Vector3 (1, 1, 1);
		public bool isTrigger;
	}

	public class Rigidbody : Component
	{
		internal Vector3 velocity;
	}

	public class CharacterController : Component
	{
		public bool isGrounded;

		public void Move (Vector3 motion)
		{
			var p = transform.position + motion;
			isGrounded = p.y <= 0;
			if (isGrounded)
				p.y = 0;
			transform.position = p;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		static Collider[] Colliders () => Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<Collider> ()).ToArray ();

		/// <summary>One fixed step: bodies fall, then boxes that begin to overlap, one of them a trigger, get OnTriggerEnter.</summary>
		internal static void Step ()
		{
			foreach (var body in Engine.objects.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<Rigidbody> ()).Where (r => r != null)) {
				body.velocity.y -= 9.81f * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			var boxes = Colliders ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++) {
					Collider a = boxes[i], b = boxes[j];
					Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) * 0.5f;
					if (Math.Abs (d.x) >= s.x || Math.Abs (d.y) >= s.y || Math.Abs (d.z) >= s.z)
						continue;
					now.Add ((a, b));
					if (!touching.Contains ((a, b)) && (a.isTrigger || b.isTrigger)) {
						a.gameObject.SendMessage ("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
						b.gameObject.SendMessage ("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
					}
				}
			touching = now;
		}

		/// <summary>The nearest box along the ray within maxDistance, skipping a box that the ray starts in.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit ();
			var dir = direction * (1 / MathF.Sqrt (direction.x * direction.x + direction.y * direction.y + direction.z * direction.z));
			float best = maxDistance;
			foreach (var c in Colliders ()) {
				Vector3 o = origin - c.transform.position, h = c.size * 0.5f;
				float near = 0, far = float.MaxValue;
				bool inside = true;
				for (int k = 0; k < 3; k++) {
					inside &= Math.Abs (o[k]) <= h[k];
					if (dir[k] != 0) {
						float t1 = (-h[k] - o[k]) / dir[k], t2 = (h[k] - o[k]) / dir[k];
						near = Math.Max (near, Math.Min (t1, t2));
						far = Math.Min (far, Math.Max (t1, t2));
					} else if (Math.Abs (o[k]) > h[k])
						far = -1;
				}
				if (!inside && near <= far && near <= best) {
					best = near;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}
}
