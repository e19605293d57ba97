/*
 * Runs the main menu screen through Animator states and panel toggles. Start restores normal time
 * and audio, hides the panels, counts visits in Preferences.Instance.RateUs and shows the rate
 * dialog instead of the menu on even counts. Buttons play a shared click sound found by name, then
 * change animator state, show ads or open links. Play and Skip1 to Skip5 step through five story
 * panels with Fader chains, and the last step opens level selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class MainMenuUI : MonoBehaviour {

	public Animator allAnim;
	public GameObject[] Storyline;
	public GameObject levelselection;
	public GameObject helpscreen;
	public GameObject ratusdialog;
	public GameObject Exitdialog;
	public GameObject mainmenu;

	void Start () {

		allAnim.Play ("MainMenu");
		// Forces normal time and unpaused audio on entry, whatever earlier scenes left set.
		Time.timeScale = 1f;
		AudioListener.pause = false;

		helpscreen.SetActive (false);
		// After the increment an even count, e.g. 4, hides the main menu and shows the rate
		// dialog, while an odd one such as 5 leaves the menu up.
		Preferences.Instance.RateUs++;

		// Indexes 0 to 4 are used directly here and in the story steps, so Storyline needs at
		// least five entries.
		Storyline[0].SetActive (false);
		Storyline[1].SetActive (false);
		Storyline[2].SetActive (false);
		Storyline[3].SetActive (false);
		Storyline[4].SetActive (false);
		levelselection.SetActive (false);
		ratusdialog.SetActive (false);

		if (Preferences.Instance.RateUs % 2 == 0) {
			mainmenu.SetActive (false);
			ratusdialog.SetActive (true);

		}

		Exitdialog.SetActive (false);

		ConsoliAds.Instance.ShowBanner ();
		ConsoliAds.Instance.LogScreen ("Main Menu");
	}

	void  Update (){
		// GetKey is true on every frame the key is held, so the exit dialog is set again each of
		// those frames.
		if (Input.GetKey(KeyCode.Escape)) {
			Exitdialog.SetActive (true);
			mainmenu.SetActive (false);
		}
		else if (Input.GetKey(KeyCode.Space) )
		{
		}
	}


	public void Play()
	{
		// Queues FadeIn(0), a one-second Pause, ChangeTitleText1 run on this component, then
		// FadeOut(1f), showing the first story panel.
		Fader.Instance.FadeIn(0).Pause(1f).StartCoroutine(this, ChangeTitleText1()).FadeOut(1f);
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		ConsoliAds.Instance.ShowAd (1);
	}

	/// <summary>
	/// Goes straight to the LevelSelection state with ad 0, without the story Play runs.
	/// </summary>
	public void Skip()
	{
		allAnim.Play ("LevelSelection");
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		ConsoliAds.Instance.ShowAd (0);
	}

	public void MoreFun() {
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		Application.OpenURL (ConsoliAds.Instance.MoreFunURL ());
	}

	public void RateUs(){
		mainmenu.SetActive (true);
		ratusdialog.SetActive (false);
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		Application.OpenURL (ConsoliAds.Instance.RateUsURL ());
	}

	public void Help()
	{
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		allAnim.Play ("HelpScreen");
	}

	public void CloseHelp() {
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		allAnim.Play ("HelpOut");
		allAnim.Play ("MainMenu");
	}



	public void Back (){
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		allAnim.Play ("MainMenu");
		levelselection.SetActive (false);
	}

	public void Exit(){
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		allAnim.Play ("ExitAnim");
	}

	public void CloseLevelSelection(){
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		allAnim.Play ("MainMenu");
		ConsoliAds.Instance.ShowAd (0);
	}

	public void NoExit(){
		Exitdialog.SetActive (false);
		mainmenu.SetActive (true);
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		allAnim.Play ("MainMenu");
	}


	public void YesExit() {
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		Application.Quit () ;
	}

	public void RateUsNow(){
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
	}

	public void RateUsLater(){
		ratusdialog.SetActive (false);
		mainmenu.SetActive (true);
	}

	string MyEscapeURL (string url)
	{
		// EscapeURL turns spaces into '+', so they are rewritten as %20 for the mailto link, e.g.
		// "a b" becomes "a%20b".
		return WWW.EscapeURL(url).Replace("+","%20");
	}

	public void SendEmail() {
		mainmenu.SetActive (true);
		ratusdialog.SetActive (false);

		string email = ConsoliAds.Instance.supportEmail;
		string subject = MyEscapeURL("Feeback");
		string body = MyEscapeURL("");
		// Gives mailto:<supportEmail>?subject=Feeback&body= with an empty body.
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	public void NextArrow() {
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		allAnim.Play ("Left");
	}

	public void PrevArrow() {
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		allAnim.Play ("Right");
	}

	IEnumerator waitForSecond() {
		yield return new WaitForSeconds (0.5f);
		allAnim.Play ("LevelSelection");
	}

	/// <summary>
	/// Each ChangeTitleText coroutine does its work at once and ends without waiting; they are run
	/// from the Fader chains in Play and Skip1 to Skip5.
	/// </summary>
	IEnumerator ChangeTitleText1() {
		Storyline[0].SetActive(true) ;
		yield break;
	}

	IEnumerator ChangeTitleText2() {
		Storyline[1].SetActive(true);
		yield break;
	}

	IEnumerator ChangeTitleText3() {
		Storyline[2].SetActive(true);
		yield break;
	}

	IEnumerator ChangeTitleText4() {
		Storyline[3].SetActive(true);
		yield break;
	}

	IEnumerator ChangeTitleText6() {
		Storyline[0].SetActive(false);
		Storyline[1].SetActive(false);
		Storyline[2].SetActive(false);
		Storyline[3].SetActive(false);
		Storyline[4].SetActive(false);

		levelselection.SetActive (true);
		// Stops every coroutine on this component, then destroys the object named ScreenFader,
		// after level selection is shown.
		StopAllCoroutines();
		Destroy(GameObject.Find("ScreenFader"));
		yield break;
	}

	IEnumerator ChangeTitleText5() {
		Storyline[4].SetActive(true);
		yield break;
	}


	/// <summary>
	/// Each Skip shows the next panel while earlier ones stay active until ChangeTitleText6 hides
	/// all five. Destroying the named button's Button component stops a second press from running
	/// the same step again.
	/// </summary>
	public void Skip1() {
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		Fader.Instance.FadeIn(0).Pause(1f).StartCoroutine(this, ChangeTitleText2()).FadeOut(1f);
		Destroy (GameObject.Find ("SkipButton1").GetComponent<Button> ());
	}

	public void Skip2() {
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		Fader.Instance.FadeIn(0).Pause(1f).StartCoroutine(this, ChangeTitleText3()).FadeOut(1f);
		Destroy (GameObject.Find ("SkipButton1 (1)").GetComponent<Button> ());
	}

	public void Skip3() {
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		Fader.Instance.FadeIn(0).Pause(1f).StartCoroutine(this, ChangeTitleText4()).FadeOut(1f);
		Destroy (GameObject.Find ("SkipButton1 (2)").GetComponent<Button> ());
	}

	public void Skip4() {
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		Fader.Instance.FadeIn(0).Pause(1f).StartCoroutine(this, ChangeTitleText5()).FadeOut(1f);
		Destroy (GameObject.Find ("SkipButton1 (3)").GetComponent<Button> ());
	}


	public void Skip5() {
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		Fader.Instance.FadeIn(0).Pause(1f).StartCoroutine(this, ChangeTitleText6()).FadeOut(1f);
		Destroy (GameObject.Find ("SkipButton1 (4)").GetComponent<Button> ());
	}
}
