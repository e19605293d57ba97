/*
 * Runs a timed level: Start picks a countdown and music from Preferences.Instance.Level, and
 * Update counts the shared time down each frame. Update completes the level once no "Enemy"-tagged
 * objects remain and calls game over when time reaches zero. OnLevelComplete, OnGameOver and
 * OnPaused hide the dashboard and HUD and play a panel animation, and UI buttons call the
 * remaining public methods. Pausing is delayed through LateGamePause, which sets Time.timeScale to
 * 0 after a wait. When Preferences.Instance.seereward is set, callback refills the level's time,
 * health and HUD after half a second.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public Animator playAnimation;
	public GameObject dashBoard,player, hudsystem;
	/// <summary>
	/// Static, so it outlives this instance and scene reloads; Start and callback overwrite it, so
	/// the 300 default only holds when Level is outside 1 to 6.
	/// </summary>
	public static float time = 300;
	private GameObject[] allEnemy;
	private bool isLevelFinish;
	/// <summary>
	/// Static and cleared again in Start, Restart and callback, which lets a rewarded continue
	/// re-arm the timeout check in Update.
	/// </summary>
	public static bool isGameOver;
	public Slider timerSlider;
	public GameObject [] levels;

	void Start(){
	
		isGameOver = false;

		// Each level from 1 to 6 gets its own duration, and the slider's maximum is matched so the
		// bar starts full; for example Level 4 gives 200 seconds. Any other Level keeps the
		// previous time value.
		if (Preferences.Instance.Level == 1) {
			
			time = 120;
			timerSlider.maxValue = time;

			GameObject.Find ("gameplaysound (1)").GetComponent<AudioSource> ().Play ();

		}

		if (Preferences.Instance.Level == 2) {

			time = 170;
			timerSlider.maxValue = time;
			GameObject.Find ("gameplaysound (2)").GetComponent<AudioSource> ().Play ();

		}

		if (Preferences.Instance.Level == 3) {

			time = 170;
			timerSlider.maxValue = time;
			GameObject.Find ("gameplaysound (3)").GetComponent<AudioSource> ().Play ();
		}
		if (Preferences.Instance.Level == 4) {

			time = 200;
			timerSlider.maxValue = time;
			GameObject.Find ("gameplaysound (2)").GetComponent<AudioSource>().Play();

		}

		if (Preferences.Instance.Level == 5) {

			time = 250;
			timerSlider.maxValue = time;
			GameObject.Find ("gameplaysound (3)").GetComponent<AudioSource>().Play();
		}

		if (Preferences.Instance.Level == 6) {
			
			time = 400;
			timerSlider.maxValue = time;
			GameObject.Find ("gameplaysound (1)").GetComponent<AudioSource>().Play();
		}
		// All six level objects start inactive, so levels must hold at least six entries or this
		// throws.
		levels [0].SetActive (false);
		levels [1].SetActive (false);
		levels [2].SetActive (false);
		levels [3].SetActive (false);
		levels [4].SetActive (false);
		levels [5].SetActive (false);
		// Restores normal speed and sound, since a pause or level end in the previous run may have
		// left timeScale at 0 and audio paused.
		Time.timeScale = 1;
		AudioListener.pause = false;
		ConsoliAds.Instance.LogScreen ("Level: " + Preferences.Instance.Level);
		ConsoliAds.Instance.HideBanner ();
		
	}

	
	// Update is called once per frame
	void Update () {
	

		// Uses scaled delta time, so the countdown stops while timeScale is 0; it can fall below
		// zero.
		time = time - Time.deltaTime;

		allEnemy = GameObject.FindGameObjectsWithTag ("Enemy");
		// isLevelFinish is only ever set to true, so OnLevelComplete runs at most once per
		// instance.
		if (!isLevelFinish && allEnemy.Length == 0) {
			
			OnLevelComplete();
		
		}

		if (!isGameOver) {

			Debug.Log("Game Over");
			// OnGameOver sets isGameOver, so this fires once until a reward or restart clears the
			// flag.
			if (time <= 0) {

				OnGameOver ();



			}
			
		}
		
		// The flag is cleared at once so each reward starts exactly one coroutine.
		if (Preferences.Instance.seereward) {

				StartCoroutine (callback ());
				Preferences.Instance.seereward = false;
		}
		
		timerSlider.value = time;

		
	}

	public void Restart(){


		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource>().Play();
		Time.timeScale = 1;
		isGameOver = false;
	// Reloading the current scene builds a fresh manager, whose Start resets the timer.
	Application.LoadLevel (Application.loadedLevel);
	}
	public void NextLevel(){




		// Level n activates levels[n] and then Level is incremented; for example Level 2 shows
		// levels[2] and becomes 3. At Level 6 no branch matches, but Level still rises to 7.
		if(Preferences.Instance.Level == 1)
			
		{	
			
			levels [0].SetActive (false);
			levels [1].SetActive (true);
			levels [2].SetActive (false);
			levels [3].SetActive (false);
			levels [4].SetActive (false);
			levels [5].SetActive (false);
		}

		else if(Preferences.Instance.Level == 2)
			
		{	
			levels [0].SetActive (false);
			levels [1].SetActive (false);
			levels [2].SetActive (true);
			levels [3].SetActive (false);
			levels [4].SetActive (false);
			levels [5].SetActive (false);
		}

		else if(Preferences.Instance.Level == 3)
			
		{	
			levels [0].SetActive (false);
			levels [1].SetActive (false);
			levels [2].SetActive (false);
			levels [3].SetActive (true);
			levels [4].SetActive (false);
			levels [5].SetActive (false);
		}

		else if(Preferences.Instance.Level == 4)
			
		{	levels [0].SetActive (false);
			levels [1].SetActive (false);
			levels [2].SetActive (false);
			levels [3].SetActive (false);
			levels [4].SetActive (true);
			levels [5].SetActive (false);
			
		}

		else if(Preferences.Instance.Level == 5)
			
		{	levels [0].SetActive (false);
			levels [1].SetActive (false);
			levels [2].SetActive (false);
			levels [3].SetActive (false);
			levels [4].SetActive (false);
			levels [5].SetActive (true);
			
		}
		Time.timeScale = 1;
		Preferences.Instance.Level++;
	
     }

	public void skip(){
		

		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource>().Play();
		
		Application.LoadLevel (Application.loadedLevel);
		
	}
	public void MainMenu(){
		
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource>().Play();
		
		Application.LoadLevel ("MainMenu");
		
	}

	public void Resume(){

		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource>().Play();
		playAnimation.Play ("PauseOut");
		// Cancels the pending LateGamePause of OnPaused, which would freeze the resumed game.
		StopAllCoroutines ();
		dashBoard.SetActive (true);
		hudsystem.SetActive (true);
		Time.timeScale = 1;
		AudioListener.pause = false;
		
	}
	
	public void OnLevelComplete(){

        // Only finishing the highest unlocked level unlocks another, capped at 6; on level 6 the
        // NextLevel button is hidden because no later level exists.
        if (Preferences.Instance.Level == Preferences.Instance.LevelUnlock)
        {
            if (Preferences.Instance.Level < 6)
            {
                Preferences.Instance.LevelUnlock++;
            }
            if (Preferences.Instance.Level == 6)
            {
                GameObject.Find("NextLevel").SetActive(false);
            }
        }

        isLevelFinish = true;
		dashBoard.SetActive (false);
		AudioListener.pause = false;

		GameObject.Find ("winsound").GetComponent<AudioSource>().Play();

		// The win dialog appears after 1 second and the game freezes after 4, leaving the win
		// sound and animation time to play.
		StartCoroutine (levelwindialog());
		ConsoliAds.Instance.ShowAd (ConsoliAdSettings.Data.AdType.Insterstitial);



		hudsystem.SetActive (false);
		StartCoroutine (LateGamePause (4.0f));

	}

	public void OnGameOver(){
		
		isGameOver = true;
		playAnimation.Play ("GameOver");
		dashBoard.SetActive (false);
		GameObject.Find ("lose").GetComponent<AudioSource>().Play();
		// timeScale stays 1 so the GameOver animation can run.
		Time.timeScale = 1;
		player.SetActive (false);
		AudioListener.pause = false;
		
		hudsystem.SetActive (false);
		
	
	}

	public void OnPaused(){

		playAnimation.Play ("PausedDial");
		AudioListener.pause = true;
		dashBoard.SetActive (false);
		hudsystem.SetActive (false);

		StartCoroutine (LateGamePause (1.0f));

		ConsoliAds.Instance.ShowAd (ConsoliAdSettings.Data.AdType.Video);
	}

	IEnumerator LateGamePause(float t){

		// WaitForSeconds uses scaled time, so if timeScale is already 0 the wait does not finish
		// until time resumes.
		yield return new WaitForSeconds (t);

		Time.timeScale = 0;
		AudioListener.pause = true;
	}

	IEnumerator levelwindialog(){

		yield return new WaitForSeconds (1.0f);

		playAnimation.Play ("LevelComplete");

	}

	void OnSuperSonicRewardedVideoAdReward(int amount) {

	}

	public void addvideo(){
		Time.timeScale = 1;

	}
	/// <summary>
	/// The per-level durations repeat Start's table, so a change to one should be made in both;
	/// health is reset to 300 and the player and HUD are re-enabled.
	/// </summary>
	IEnumerator callback(){

		yield return new WaitForSeconds (0.5f);

		if (Preferences.Instance.Level == 1) {
			
			 
			time = 120;
			timerSlider.maxValue = time;

		}

		if (Preferences.Instance.Level == 2) {

			time = 170;
			timerSlider.maxValue = time;
		}

		if (Preferences.Instance.Level == 3) {

			time = 170;
			timerSlider.maxValue = time;
		}
		if (Preferences.Instance.Level == 4) {

			time = 200;
			timerSlider.maxValue = time;

		}

		if (Preferences.Instance.Level == 5) {

			time = 250;
			timerSlider.maxValue = time;
		}

		if (Preferences.Instance.Level == 6) {
			time = 400;
			timerSlider.maxValue = time;
		}
        
		Preferences.Instance.health = 300;
		playAnimation.Play ("New Animation");
		player.SetActive (true);
		hudsystem.SetActive (true);
		dashBoard.SetActive (true);
		Time.timeScale = 1;
		isGameOver = false;
		AudioListener.pause = false;

	}

}
