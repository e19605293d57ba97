using UnityEngine;

public class RaycastExample : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 direction = transform.TransformDirection (Vector3.up);
		Debug.DrawRay (transform.position, -direction * 2.0f, Color.green);
		
		RaycastHit hit;
		// Casts 2 units along local down. On reaching "floor", the Rigidbody is removed so the
		// object stops falling and rests there.
		if (Physics.Raycast (transform.position , -direction , out hit ,2.0f)) 
		{
			Debug.Log("HIT");
			if(hit.collider.gameObject.name == "floor")
			{
				Destroy(GetComponent("Rigidbody"));
			}
		}
	}
}
