using System.Collections;
using UnityEngine;

/// <summary>
/// Fires missiles along this object's forward while enabled: one at once, then one every
/// fireInterval. A missile destroys the first thing it hits within range when it is an "Enemy".
/// </summary>
public class PlayerControl : MonoBehaviour {
	public float fireInterval = 0.25f;
	public float range = 100;

	public void EnableShootMissile() {
		StopAllCoroutines ();
		StartCoroutine (ShootMissiles ());
	}

	public void DisableShootMissile() {
		StopAllCoroutines ();
	}

	IEnumerator ShootMissiles() {
		while (true) {
			RaycastHit hit;
			if (Physics.Raycast (transform.position, transform.TransformDirection (Vector3.forward), out hit, range) && hit.collider.gameObject.tag == "Enemy") {
				Destroy (hit.collider.gameObject);
			}
			yield return new WaitForSeconds (fireInterval);
		}
	}
}
