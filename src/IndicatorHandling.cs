/*
 * Four public methods shift the Indicator component's cxx or cyy on the player by 50; Up and Left
 * subtract.
 */
using UnityEngine;

public class IndicatorHandling : MonoBehaviour {
	public GameObject player;
	public bool isPressed = false;

	public void Up() {
		player.GetComponent<Indicator> ().cyy -= 50;
	}


	public void Down(){
		player.GetComponent<Indicator> ().cyy += 50;
	}

	public void Left(){
		player.GetComponent<Indicator> ().cxx -= 50;
	}

	public void Right(){
		player.GetComponent<Indicator> ().cxx += 50;
	}
}
