/*
 * Starts the health slider at 100 and lowers it by one whenever an object named
 * bullet_enemy(Clone) enters this trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerTrigger : MonoBehaviour {

	public Slider playerHealthBaar;

	void Start () {
		playerHealthBaar.value = 100.0f;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.name == "bullet_enemy(Clone)")
		{
			Debug.Log("Trigger With Player");
			this.playerHealthBaar.value--;
		}
		
	}
}
