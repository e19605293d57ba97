/*
 * Xunit tests that play the game by passing command strings to Host.Command, then check the named
 * scene objects, animator states, Preferences values and captured console output. The constructor
 * sends Console output into a StringWriter, discards error output, resets the Preferences
 * singleton and the static direction flags, and then calls Host.Start. Xunit builds a new instance
 * for each test, so every test starts from that reset. Because these statics and the console
 * belong to the whole process, the assembly attribute turns off parallel test runs. The helpers
 * look up objects by name in Engine.objects and read their animators and transforms, while Printed
 * drains the captured text so later checks see only new output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts the game as the example does and plays it with the example's commands.</summary>
public class GameTests
{
	/// <summary>
	/// Gathers everything the game writes to Console. Printed reads it and then empties it.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	public GameTests ()
	{
		// The redirect happens before Host.Start, so start-up output is captured too; the first
		// test looks for the ad banner line in it.
		Console.SetOut (output);
		Console.SetError (TextWriter.Null);
		// Preferences outlives each test, so the current and highest unlocked level go back to 1,
		// and RateUs, seereward and the held-direction flags are cleared.
		var p = Preferences.Instance;
		p.Level = p.LevelUnlock = 1;
		p.RateUs = 0;
		p.seereward = false;
		Preferences.moveup = Preferences.movedown = Preferences.moveleft = Preferences.moveright = Preferences.makevaluezero = false;
		Host.Start ();
	}

	/// <summary>
	/// Runs the commands in order. Calling it with no commands does nothing.
	/// </summary>
	static void Do (params string[] commands) => Array.ForEach (commands, Host.Command);

	/// <summary>
	/// Returns the first object whose name matches exactly, or null. Duplicated names must include
	/// their suffix, such as "Enemy (1)".
	/// </summary>
	static GameObject Find (string name) => Engine.objects.FirstOrDefault (g => g.name == name);

	/// <summary>
	/// Gives false both for a missing object and for an inactive one, because the null-conditional
	/// yields null and null == true is false.
	/// </summary>
	static bool Active (string name) => Find (name)?.activeInHierarchy == true;

	/// <summary>
	/// Unlike Active, this throws a NullReferenceException when no object has the name.
	/// </summary>
	static string State (string name) => Find (name).GetComponent<Animator> ().state;

	static Vector3 Angles (string name) => Find (name).transform.localEulerAngles;

	static Vector3 Position (string name) => Find (name).transform.position;

	/// <summary>
	/// Returns only the text written since the last call or since the constructor, because the
	/// buffer is cleared after it is read.
	/// </summary>
	string Printed ()
	{
		var text = output.ToString ();
		output.GetStringBuilder ().Clear ();
		return text;
	}

	/// <summary>
	/// The level is set before the scene command. The tests then expect, for example, level 1 to
	/// start with a 120-second clock.
	/// </summary>
	static void Play (int level)
	{
		Preferences.Instance.Level = level;
		Do ("scene Gameplay");
	}

	/// <summary>
	/// Destroys every object tagged Enemy. The zero wait then gives the game one step, after which
	/// the tests expect the win outcome.
	/// </summary>
	static void Win ()
	{
		Array.ForEach (GameObject.FindGameObjectsWithTag ("Enemy"), UnityEngine.Object.Destroy);
		Do ("wait 0");
	}

	/// <summary>
	/// Plays Play, then five rounds of a 2-second wait followed by the matching SkipN call, then a
	/// final 2-second wait; 12 seconds in all. The tests expect the level selection to be showing
	/// at the end.
	/// </summary>
	static void Story ()
	{
		Do ("call MainMenuUI Play");
		for (int i = 1; i <= 5; i++)
			Do ("wait 2", "call MainMenuUI Skip" + i);
		Do ("wait 2");
	}

	[Fact]
	public void MenuOpensWithPanelsHiddenAndRateUsOnEverySecondOpening ()
	{
		Assert.True (Active ("mainmenu"));
		Assert.All (new[] { "Storyline1", "Storyline5", "levelselection", "helpscreen", "ratusdialog", "Exitdialog" }, n => Assert.False (Active (n)));
		Assert.Contains ("ad banner shown", Printed ());
		// A second menu load shows the rate-us dialog in place of the menu, and a third shows the
		// menu again, so the dialog alternates.
		Do ("scene MainMenu");
		Assert.True (Active ("ratusdialog"));
		Assert.False (Active ("mainmenu"));
		Do ("scene MainMenu");
		Assert.False (Active ("ratusdialog"));
		Assert.True (Active ("mainmenu"));
	}

	[Fact]
	public void StoryShowsEachPanelAfterTheFadeAndEndsOnLevelSelection ()
	{
		// The first panel is still hidden after 0.94 seconds and appears on the next zero wait,
		// which checks the boundary of the fade.
		Do ("call MainMenuUI Play", "wait 0.94");
		Assert.False (Active ("Storyline1"));
		Do ("wait 0");
		Assert.True (Active ("Storyline1"));
		for (int i = 1; i <= 4; i++) {
			// After each SkipN, the next panel is expected 0.96 seconds later.
			Do ("wait 2", "call MainMenuUI Skip" + i, "wait 0.96");
			Assert.True (Active ("Storyline" + (i + 1)));
		}
		Do ("wait 2", "call MainMenuUI Skip5", "wait 2");
		Assert.All (Enumerable.Range (1, 5), i => Assert.False (Active ("Storyline" + i)));
		Assert.True (Active ("levelselection"));
		Assert.Null (Find ("ScreenFader"));
		// After the story, these skip buttons are expected to have no Button component.
		Assert.All (new[] { "SkipButton1", "SkipButton1 (1)", "SkipButton1 (4)" }, n => Assert.Null (Find (n).GetComponent<Button> ()));
	}

	[Fact]
	public void StoryTextIsTypedLetterByLetter ()
	{
		Do ("call MainMenuUI Play", "wait 1");
		// One second in, only the first letter shows. Three seconds later all 12 characters of
		// "Story part 1" are typed.
		Assert.Equal ("S", Find ("Storyline1").GetComponent<Text> ().text);
		Do ("wait 3");
		Assert.Equal ("Story part 1", Find ("Storyline1").GetComponent<Text> ().text);
	}

	[Fact]
	public void LevelSelectionButtonsPlayTheirAnimations ()
	{
		Do ("call MainMenuUI Skip");
		Assert.Equal ("LevelSelection", State ("MainMenuUI"));
		Assert.Contains ("ad 0", Printed ());
		Do ("call MainMenuUI NextArrow");
		Assert.Equal ("Left", State ("MainMenuUI"));
		Do ("call MainMenuUI PrevArrow");
		Assert.Equal ("Right", State ("MainMenuUI"));
		Do ("call MainMenuUI CloseLevelSelection");
		Assert.Equal ("MainMenu", State ("MainMenuUI"));
		Story ();
		Do ("call MainMenuUI Back");
		Assert.Equal ("MainMenu", State ("MainMenuUI"));
		Assert.False (Active ("levelselection"));
	}

	[Fact]
	public void LevelButtonsOpenOnlyUnlockedLevels ()
	{
		Story ();
		// With LevelUnlock at 1, the level 2 button leaves scene 0 loaded, while level 1 loads
		// scene 1.
		Do ("call LevelButton2 OpenLevel");
		Assert.Equal (0, Application.loadedLevel);
		Do ("call LevelButton1 OpenLevel", "wait 0");
		Assert.Equal (1, Application.loadedLevel);
		// Precision 0 rounds both values to whole numbers, so the test tolerates the clock having
		// ticked slightly.
		Assert.Equal (120, GameManager.time, 0);
		// Winning level 1 raises the unlock to 2, so the same level 2 button then loads a
		// 170-second level.
		Win ();
		Do ("call GameManager MainMenu", "wait 0");
		Story ();
		Do ("call LevelButton2 OpenLevel", "wait 0");
		Assert.Equal (2, Preferences.Instance.Level);
		Assert.Equal (170, GameManager.time, 0);
	}

	[Fact]
	public void HelpOpensAndCloses ()
	{
		Do ("call MainMenuUI Help");
		Assert.Equal ("HelpScreen", State ("MainMenuUI"));
		Do ("call MainMenuUI CloseHelp");
		Assert.Contains ("HelpOut", Printed ());
		Assert.Equal ("MainMenu", State ("MainMenuUI"));
	}

	[Fact]
	public void EscapeOpensTheExitDialog ()
	{
		Do ("key Escape");
		Assert.True (Active ("Exitdialog"));
		Assert.False (Active ("mainmenu"));
		Do ("call MainMenuUI Exit");
		Assert.Equal ("ExitAnim", State ("MainMenuUI"));
		Do ("call MainMenuUI NoExit");
		Assert.False (Active ("Exitdialog"));
		Assert.True (Active ("mainmenu"));
		Do ("call MainMenuUI YesExit");
		Assert.True (Engine.quit);
		Assert.Contains ("quit", Printed ());
	}

	[Fact]
	public void RateUsDialogOpensTheStoreOrAnEmail ()
	{
		Do ("scene MainMenu", "call MainMenuUI RateUsLater");
		Assert.False (Active ("ratusdialog"));
		Assert.True (Active ("mainmenu"));
		Do ("call MainMenuUI RateUs", "call MainMenuUI MoreFun", "call MainMenuUI SendEmail");
		var printed = Printed ();
		Assert.Contains ("open " + ConsoliAds.Instance.rateUsURL, printed);
		Assert.Contains ("open " + ConsoliAds.Instance.moreFunURL, printed);
		Assert.Contains ("open mailto:support@example.com?subject=Feeback&body=", printed);
	}

	[Fact]
	public void EachLevelStartsWithItsCountdownAndMusic ()
	{
		// Expected countdown seconds and music track numbers for levels 1 to 6, in order. Printed
		// is called first to drop the previous level's output.
		int[] seconds = { 120, 170, 170, 200, 250, 400 }, music = { 1, 2, 3, 2, 3, 1 };
		for (int i = 0; i < 6; i++) {
			Printed ();
			Play (i + 1);
			Assert.Equal (seconds[i], Find ("timer").GetComponent<Slider> ().maxValue);
			Assert.Contains ("sound gameplaysound (" + music[i] + ")", Printed ());
		}
	}

	[Fact]
	public void TimeOutEndsTheGame ()
	{
		Play (1);
		// Setting the static clock to 0.1 makes the following 0.1-second wait run it out.
		GameManager.time = 0.1f;
		Do ("wait 0.1");
		Assert.Equal ("GameOver", State ("GameManager"));
		Assert.False (Active ("Player"));
		Assert.False (Active ("HUD"));
		Assert.Contains ("sound lose", Printed ());
	}

	[Fact]
	public void NoEnemyLeftCompletesTheLevel ()
	{
		Play (1);
		Win ();
		Assert.Equal (2, Preferences.Instance.LevelUnlock);
		Assert.False (Active ("HUD"));
		var printed = Printed ();
		Assert.Contains ("sound winsound", printed);
		Assert.Contains ("ad Insterstitial", printed);
		// LevelComplete must not start before a full second: there is no state at 0.9 seconds and
		// there is one at 1.0. Time scale then drops to 0 within the next 3 seconds.
		Do ("wait 0.9");
		Assert.Null (State ("GameManager"));
		Do ("wait 0.1");
		Assert.Equal ("LevelComplete", State ("GameManager"));
		Assert.Equal (1, Time.timeScale);
		Do ("wait 3");
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void OnlyWinningTheHighestUnlockedLevelUnlocksTheNextAndNeverPastSix ()
	{
		// Winning a level below LevelUnlock leaves the unlock unchanged. At 6, winning level 6
		// keeps it at 6 and hides NextLevel.
		Preferences.Instance.LevelUnlock = 3;
		Play (1);
		Win ();
		Assert.Equal (3, Preferences.Instance.LevelUnlock);
		Assert.True (Active ("NextLevel"));
		Preferences.Instance.LevelUnlock = 6;
		Play (6);
		Win ();
		Assert.Equal (6, Preferences.Instance.LevelUnlock);
		Assert.False (Active ("NextLevel"));
	}

	[Fact]
	public void PauseFreezesTimeAfterOneSecondAndResumeRestoresIt ()
	{
		Play (1);
		// PausedDial starts at once, audio pauses and a video ad is shown, but time scale stays at
		// 1 until one second has passed.
		Do ("call GameManager OnPaused", "wait 0.9");
		Assert.Equal ("PausedDial", State ("GameManager"));
		Assert.True (AudioListener.pause);
		Assert.Contains ("ad Video", Printed ());
		Assert.Equal (1, Time.timeScale);
		Do ("wait 0.1");
		Assert.Equal (0, Time.timeScale);
		// While time scale is 0, the clock must not move.
		float frozen = GameManager.time;
		Do ("wait 1");
		Assert.Equal (frozen, GameManager.time);
		Do ("call GameManager Resume");
		Assert.Equal ("PauseOut", State ("GameManager"));
		Assert.False (AudioListener.pause);
		Assert.True (Active ("dashBoard"));
		Assert.True (Active ("HUD"));
		// After Resume the clock counts down again at once, so it falls below the frozen value.
		Assert.True (GameManager.time < frozen);
		// Resuming within the first second of a pause must cancel the pending freeze, leaving time
		// scale at 1 and audio playing.
		Do ("call GameManager OnPaused", "wait 0.5", "call GameManager Resume", "wait 1");
		Assert.Equal (1, Time.timeScale);
		Assert.False (AudioListener.pause);
	}

	[Fact]
	public void RestartSkipAndMainMenuLoadScenes ()
	{
		Play (1);
		// After 10 seconds of play, both Restart and skip reload level 1 with the full 120
		// seconds.
		Do ("wait 10", "call GameManager Restart", "wait 0");
		Assert.Equal (120, GameManager.time, 0);
		Do ("wait 10", "call GameManager skip", "wait 0");
		Assert.Equal (120, GameManager.time, 0);
		Do ("call GameManager MainMenu");
		Assert.Equal (0, Application.loadedLevel);
		Assert.Contains ("scene MainMenu", Printed ());
	}

	[Fact]
	public void NextLevelShowsItsPanelAndTheSkipStartsIt ()
	{
		Play (1);
		Win ();
		Do ("wait 4", "call GameManager NextLevel");
		Assert.Equal (2, Preferences.Instance.Level);
		Assert.True (Active ("level2"));
		Assert.Equal (1, Time.timeScale);
		Do ("call GameManager skip", "wait 0");
		Assert.Equal (170, GameManager.time, 0);
	}

	[Fact]
	public void RewardedVideoGivesASecondChance ()
	{
		Play (1);
		GameManager.time = 0.1f;
		// Runs the clock out and then grants the reward. The clock refills, health becomes 300,
		// Player and HUD return, and isGameOver clears.
		Do ("wait 0.1", "reward", "wait 0.5");
		Assert.Equal (120, GameManager.time, 0);
		Assert.Equal (300, Preferences.Instance.health);
		Assert.True (Active ("Player"));
		Assert.True (Active ("HUD"));
		Assert.Equal ("New Animation", State ("GameManager"));
		Assert.False (GameManager.isGameOver);
	}

	[Fact]
	public void SecondChanceRefillsTheTimePerLevel ()
	{
		int[] seconds = { 120, 170, 170, 200, 250, 400 };
		for (int i = 0; i < 6; i++) {
			Play (i + 1);
			// The reward is given here without running out the clock, yet the timer maximum must
			// still match each level's seconds.
			Do ("reward", "wait 0.5");
			Assert.Equal (seconds[i], Find ("timer").GetComponent<Slider> ().maxValue);
		}
	}

	[Fact]
	public void GunTurnsWithinItsLimits ()
	{
		Play (1);
		// Holding right for 3 seconds stops the base yaw just above 30, and turning left for 0.5
		// seconds brings it to about 22.
		Do ("call Player right", "wait 3");
		Assert.InRange (Angles ("base").y, 30, 30.3f);
		Assert.Contains ("sound Player", Printed ());
		Do ("call Player left", "wait 0.5");
		Assert.InRange (Angles ("base").y, 21, 23);
		// Eulers read from 0 to 360, so 352.5 means -7.5 degrees after 0.48 seconds of ArrowUp.
		// The angle must hold after release, and ArrowDown stops near 10.
		Do ("down ArrowUp", "wait 0.48", "up ArrowUp");
		Assert.Equal (352.5f, Angles ("barrel").x, 0);
		Do ("wait 1");
		Assert.Equal (352.5f, Angles ("barrel").x, 0);
		Do ("down ArrowDown", "wait 3", "up ArrowDown");
		Assert.InRange (Angles ("barrel").x, 10, 10.3f);
		float y = Angles ("base").y;
		Do ("down ArrowLeft", "wait 0.48", "up ArrowLeft");
		// ArrowLeft over the same 0.48 seconds lowers the base yaw by the same 7.5 degrees.
		Assert.Equal (y - 7.5f, Angles ("base").y, 0);
	}

	[Fact]
	public void DamageLowersHealthAndEndsTheGameAtZero ()
	{
		Play (1);
		Do ("call Player OnDamage 30");
		// A bar of 70 after 30 damage, and game over after 70 more, mean the health starts at 100.
		Assert.Equal (70, Find ("healthBar").GetComponent<Slider> ().value);
		Assert.Contains ("sound Explosion", Printed ());
		Do ("call Player OnDamage 70");
		Assert.Equal ("GameOver", State ("GameManager"));
		Assert.False (Active ("Player"));
	}

	[Fact]
	public void DamageIsSubtractedOnlyWhileHealthIsNotBelowZero ()
	{
		Play (1);
		var gun = Find ("Player").GetComponent<GunControl> ();
		// At exactly 0 one hit still subtracts, reaching -10. Once health is below zero, further
		// hits change nothing.
		Preferences.Instance.health = 0;
		gun.OnDamage (10);
		Assert.Equal (-10, Preferences.Instance.health);
		gun.OnDamage (10);
		Assert.Equal (-10, Preferences.Instance.health);
	}

	[Fact]
	public void OnlyEnemyBulletsLowerThePlayersBar ()
	{
		Play (1);
		// The player's own shot lowers playerBar to 99. A plain "bullet" object with a Collider,
		// added afterwards, must leave it at 99.
		Do ("shoot Player");
		Assert.Equal (99, Find ("playerBar").GetComponent<Slider> ().value);
		new GameObject ("bullet").AddComponent<Collider> ();
		Do ("wait 0");
		Assert.Equal (99, Find ("playerBar").GetComponent<Slider> ().value);
	}

	[Fact]
	public void MissilesWhileTheFireButtonIsHeldDestroyTheEnemyInLine ()
	{
		Play (1);
		// A press and release of Fire destroys the Enemy straight ahead. Enemy (1), moved to
		// (0,1,20), survives while Fire is up but is destroyed once Fire is held; with Enemy (2)
		// also gone, the level is won and level 2 unlocks.
		Do ("down Fire", "up Fire");
		Assert.Null (Find ("Enemy"));
		Find ("Enemy (1)").transform.position = new Vector3 (0, 1, 20);
		Do ("wait 1");
		Assert.NotNull (Find ("Enemy (1)"));
		UnityEngine.Object.Destroy (Find ("Enemy (2)"));
		Do ("down Fire");
		Assert.Null (Find ("Enemy (1)"));
		Assert.Equal (2, Preferences.Instance.LevelUnlock);
	}

	[Fact]
	public void SwipesAndButtonsMoveTheAimIndicator ()
	{
		Play (1);
		// Eight 50-pixel leftward swipes, a 4-pixel rightward swipe and a 50-pixel vertical swipe
		// are expected to leave the indicator at (-7,1,0).
		for (int i = 0; i < 8; i++)
			Do ("swipe 100 100 50 100");
		Do ("swipe 100 100 104 100", "swipe 100 100 100 150", "wait 0");
		Assert.Equal (new Vector3 (-7, 1, 0), Position ("Indicator"));
		// The Up and Right buttons together move it by +50 in x and -50 in y.
		Do ("call IndicatorButtons Up", "call IndicatorButtons Right", "wait 0");
		Assert.Equal (new Vector3 (43, -49, 0), Position ("Indicator"));
	}

	[Fact]
	public void JoystickWalksThePlayerUntilItDies ()
	{
		Play (1);
		// An upward drag of 100 pixels is expected to carry the player about 3 units along z in
		// one second. Right then moves and turns it, and down moves it back.
		Do ("down Joystick 100 100", "drag Joystick 100 200", "wait 1");
		Assert.InRange (Position ("Player").z, 2.9f, 3.2f);
		Do ("drag Joystick 200 100", "wait 1");
		Assert.True (Position ("Player").x > 1 && Angles ("Player").y > 5);
		var before = Position ("Player");
		Do ("drag Joystick 101 0", "wait 1");
		Assert.True (Position ("Player").z < before.z - 1);
		before = Position ("Player");
		// A drag of 79 pixels upward is expected to leave the position unchanged.
		Do ("drag Joystick 100 179", "wait 1");
		Assert.Equal (before, Position ("Player"));
		Find ("Player").transform.position = new Vector3 (before.x, 5, before.z);
		Do ("drag Joystick 100 200", "wait 0.2");
		// With the player lifted to height 5, 0.2 seconds later it must sit at 5 - 0.624 = 4.376,
		// to three decimals.
		Assert.Equal (5 - 0.008f * 78, Position ("Player").y, 3);
		Do ("drag Joystick 100 179", "wait 1");
		before = Position ("Player");
		// Once AnimalDied true is called, a full drag no longer moves the player.
		Do ("call Player AnimalDied true", "drag Joystick 100 200", "wait 1");
		Assert.Equal (before, Position ("Player"));
	}

	[Fact]
	public void FallingCrateComesToRestOverTheFloor ()
	{
		Play (1);
		// After 3 seconds the crate is expected to have lost its Rigidbody, to rest between
		// heights 0 and 2, and to stay there.
		Do ("wait 3");
		Assert.Null (Find ("crate").GetComponent<Rigidbody> ());
		float y = Position ("crate").y;
		Assert.InRange (y, 0, 2);
		Do ("wait 1");
		Assert.Equal (y, Position ("crate").y);
	}
}
