/*
 * Aims a two-axis gun from direction flags in Preferences and tracks the player's health in
 * Preferences.Instance. Each physics step, it reads the flags into a per-axis state and turns one
 * transform about y and another about x, stopping at signed limits. A move sound plays while
 * either axis turns. Health is shown on a slider, OnDamage lowers it, and the game manager is told
 * when it reaches zero.
 */
using UnityEngine;

public class GunControl : MonoBehaviour
{
	public Transform leftRightMachine;
	public Transform upDownMachine;

	public float minLeftRight;
	public float maxLeftRight;
	public float minUpDown;
	public float maxUpDown;

	/// <summary>
	/// Per-axis direction of 1, -1 or 0 (idle), kept between steps so turning goes on until reset.
	/// </summary>
	int stateLeftRight;
	int stateUpDown;

	public AudioClip moveClip;
	AudioSource audioMove;
	public JoystickCircle joystickCircle;

	float angle;
	GameObject gameManager;

	public UnityEngine.UI.Slider playerSlider;
	public float health = 100;

	public bool pressup;
	public bool pressdown;
	public bool pressleft;
	public bool pressright;

	void Start() {
		// The move sound gets its own AudioSource added here, not looping, and is started again
		// only once it has stopped.
		audioMove = gameObject.AddComponent<AudioSource>();
		audioMove.clip = moveClip;
		audioMove.loop = false;
		audioMove.Stop();

		gameManager = GameObject.Find("GameManager");
		// Seeds the shared health from the inspector value; FixedUpdate and OnDamage work on
		// Preferences.Instance.health after this.
		Preferences.Instance.health = health;
	}

	void FixedUpdate() {
		playerSlider.value = Preferences.Instance.health;
		if (Preferences.Instance.health <= 0) {
			Debug.Log ("down in fixupodate ****************************");
			// Sent on every physics step while health stays at or below zero; a missing receiver
			// is not an error.
			gameManager.SendMessage("OnGameOver", SendMessageOptions.DontRequireReceiver);
		}
		// Only the first set flag in this chain counts each step, and setting one axis leaves the
		// other axis's state as it was.
		if(Preferences.moveup) {
			stateUpDown = -1;
		}
		else if(Preferences.movedown) {
			stateUpDown = 1;
		}
		else if (Preferences.moveleft) {
			stateLeftRight = -1;
		}
		else if (Preferences.moveright) {
			stateLeftRight = 1;
		}
		else if (Preferences.makevaluezero) {
			stateLeftRight = 0;
			stateUpDown = 0;
		}

		switch (stateLeftRight){
		case 1 :
			angle = leftRightMachine.localEulerAngles.y;
			// localEulerAngles gives 0 to 360, so anything above 180 is made negative to compare
			// with signed limits, e.g. 350 becomes -10.
			angle = (angle > 180) ? angle - 360 : angle;
			if(angle < maxLeftRight)
			{
				// Moves 0.3 degrees per step once the angle is under the limit, so it can end up
				// to 0.3 past it.
				leftRightMachine.localEulerAngles += new Vector3 (0, 0.3f, 0);
				if(!audioMove.isPlaying) {
					audioMove.Play();
				}
			}
			break;
		case -1 :
			angle = leftRightMachine.localEulerAngles.y;
			angle = (angle > 180) ? angle - 360 : angle;
			if(angle>minLeftRight )
			{
				leftRightMachine.localEulerAngles -= new Vector3 (0, 0.3f, 0);
				if(!audioMove.isPlaying) {
					audioMove.Play ();
				}
			}
			break;
		}

		switch (stateUpDown){
		case 1 :
			angle = upDownMachine.localEulerAngles.x;
			angle = (angle > 180) ? angle - 360 : angle;
			if(angle<maxUpDown )
			{
				upDownMachine.localEulerAngles += new Vector3 (0.3f, 0, 0);
				if(!audioMove.isPlaying) {
					audioMove.Play ();
				}
			}
			break;
		case -1 :
			Debug.Log ("down in fixupodate more deep");
			angle = upDownMachine.localEulerAngles.x;
			angle = (angle > 180) ? angle - 360 : angle;
			if(angle>minUpDown ) {
				upDownMachine.localEulerAngles -= new Vector3 (0.3f, 0, 0);
				if(!audioMove.isPlaying) {
					audioMove.Play ();
				}
			}
			break;
		}
	}

	public void OnDamage(float val) {
		GameObject.Find ("Explosion").GetComponent<AudioSource> ().Play ();
		// The check comes before subtracting, so health 5 hit for 20 becomes -15, and after that,
		// hits are ignored.
		if(Preferences.Instance.health >= 0) {
			Preferences.Instance.health -= val;
		}
	}


	public void moveup() {
		pressup = false;
	}

	public void movedown() {
		pressup = false;
	}

	/// <summary>
	/// Sets the left-right state directly, as the Preferences flags do, and it lasts until
	/// makevaluezero clears it.
	/// </summary>
	public void right() {
		stateLeftRight = 1;
	}

	public void left() {
		stateLeftRight = -1;
	}

}
