// Plays the host's part that Unity would: builds the two scenes and turns typed commands into clicks, touches and frames.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds no state of its own: each command acts on scene objects, Input or Preferences and then
/// advances Engine's frame loop.
/// </summary>
public static class Host
{
	/// <summary>
	/// Start must run first so that a scene exists; the loop ends when Application.Quit sets
	/// Engine.quit or standard input runs out.
	/// </summary>
	static void Main ()
	{
		Start ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null)
			Command (line);
	}

	/// <summary>Registers MainMenu (build index 0) and Gameplay (1) and opens MainMenu.</summary>
	public static void Start ()
	{
		// Clearing first lets Start run again without duplicate scenes, and the order of the two
		// Adds fixes the build indices that LoadLevel and loadedLevel use.
		Engine.scenes.Clear ();
		Engine.scenes.Add (("MainMenu", MainMenu));
		Engine.scenes.Add (("Gameplay", Gameplay));
		Engine.quit = false;
		// LoadLevel only marks the scene as pending, so two frames are run (2 × 0.02 / 0.02 = 2):
		// the first builds MainMenu at its end, and the second calls Start on the new behaviours.
		Application.LoadLevel ("MainMenu");
		Engine.Step (2 * Engine.frameTime);
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent when one is
	/// given and are world coordinates otherwise.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject (name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	/// <summary>
	/// A cube of edge size centred at (x, y, z) in world space, since it gets no parent.
	/// </summary>
	static Collider Box (string name, float x, float y, float z, float size)
	{
		var box = Make (name, null, x, y, z).AddComponent<Collider> ();
		box.size = new Vector3 (size, size, size);
		return box;
	}

	static Slider Bar (string name, Transform parent, float max)
	{
		var bar = Make (name, parent).AddComponent<Slider> ();
		bar.maxValue = max;
		return bar;
	}

	static void MainMenu ()
	{
		var ui = Make ("MainMenuUI");
		var menu = ui.AddComponent<MainMenuUI> ();
		menu.allAnim = ui.AddComponent<Animator> ();
		menu.mainmenu = Make ("mainmenu", ui.transform);
		menu.Storyline = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			// Panels start inactive, and GameObject.Find skips inactive objects, so a panel and
			// its skip button can be targeted by name only once something activates the panel.
			var panel = menu.Storyline[i] = Make ("Storyline" + (i + 1), ui.transform);
			panel.AddComponent<Text> ().text = "Story part " + (i + 1);
			panel.AddComponent<AutoType> ();
			Make (i == 0 ? "SkipButton1" : "SkipButton1 (" + i + ")", panel.transform).AddComponent<Button> ();
			panel.SetActive (false);
		}
		menu.levelselection = Make ("levelselection", ui.transform);
		for (int i = 1; i <= 6; i++)
			Make ("LevelButton" + i, menu.levelselection.transform).AddComponent<LevelButton> ().level = i;
		menu.helpscreen = Make ("helpscreen", ui.transform);
		menu.ratusdialog = Make ("ratusdialog", ui.transform);
		menu.Exitdialog = Make ("Exitdialog", ui.transform);
		// LevelButton.OpenLevel finds this object by name and plays it before checking the level,
		// so without it OpenLevel ends in a null reference.
		Make ("AudioSourcebtn").AddComponent<AudioSource> ();
	}

	static void Gameplay ()
	{
		var manager = Make ("GameManager").AddComponent<GameManager> ();
		manager.playAnimation = manager.gameObject.AddComponent<Animator> ();
		foreach (var sound in new[] { "gameplaysound (1)", "gameplaysound (2)", "gameplaysound (3)", "AudioSourcebtn", "winsound", "lose", "Explosion" })
			Make (sound).AddComponent<AudioSource> ();
		var dialogs = Make ("dialogs").transform;
		Make ("NextLevel", dialogs);
		manager.levels = Enumerable.Range (1, 6).Select (i => Make ("level" + i, dialogs)).ToArray ();
		manager.dashBoard = Make ("dashBoard");
		manager.timerSlider = Bar ("timer", manager.dashBoard.transform, 1);

		var player = manager.player = Make ("Player");
		var gun = player.AddComponent<GunControl> ();
		// The base sits 1 above Player and the barrel 1 in front of the base, so unrotated the
		// barrel is at world (0, 1, 1), and PlayerControl on it casts along +Z from there.
		gun.leftRightMachine = Make ("base", player.transform, 0, 1, 0).transform;
		gun.upDownMachine = Make ("barrel", gun.leftRightMachine, 0, 0, 1).transform;
		gun.upDownMachine.gameObject.AddComponent<PlayerControl> ();
		gun.minLeftRight = -30;
		gun.maxLeftRight = 30;
		gun.minUpDown = -20;
		gun.maxUpDown = 10;
		// The clip's name appears in the printed line when the clip is played as a one-shot.
		gun.moveClip = new AudioClip { name = "move" };
		// healthBar runs to 300 and goes to the gun; playerBar runs to 100 and goes to
		// PlayerTrigger.
		gun.playerSlider = Bar ("healthBar", manager.dashBoard.transform, 300);
		player.AddComponent<PlayerTrigger> ().playerHealthBaar = Bar ("playerBar", manager.dashBoard.transform, 100);
		// A 1 × 2 × 1 trigger box: Physics.Step sends OnTriggerEnter to the player's behaviours on
		// the first fixed step that another box overlaps it.
		var body = player.AddComponent<Collider> ();
		body.size = new Vector3 (1, 2, 1);
		body.isTrigger = true;
		player.AddComponent<CharacterController> ();
		var walk = player.AddComponent<PlayerController> ();
		Make ("backPivot", null, 0, 0, -5);
		Make ("Main Camera").AddComponent<Camera> ();

		var hud = (manager.hudsystem = Make ("HUD")).transform;
		Make ("Fire", hud).AddComponent<UpDownHandling> ().Player = gun.upDownMachine.gameObject;
		// One button for each Direction value, named ArrowUp, ArrowDown, ArrowLeft and ArrowRight,
		// so "down ArrowLeft" holds moveleft until "up ArrowLeft".
		foreach (var d in Enum.GetValues<GunArrowHandling.Direction> ())
			Make ("Arrow" + d, hud).AddComponent<GunArrowHandling> ().direction = d;
		// The gun and the walking controller read the same joystick, so one drag feeds both.
		gun.joystickCircle = walk.joystickCircle = Make ("Joystick", hud).AddComponent<JoystickCircle> ();
		var indicator = Make ("Indicator", hud);
		indicator.AddComponent<Indicator> ();
		Make ("IndicatorButtons", hud).AddComponent<IndicatorHandling> ().player = indicator;
		Make ("Swipe", hud).AddComponent<SwipeControll> ().player = indicator.transform;

		// From the barrel at (0, 1, 1) looking along +Z, a ray meets Enemy's near face at z = 19,
		// which is 18 units away and within PlayerControl's default range of 100; Enemy (1) spans
		// x 5 to 7, and Enemy (2) spans y 5 to 7.
		Box ("Enemy", 0, 1, 20, 2).gameObject.tag = "Enemy";
		Box ("Enemy (1)", 6, 1, 20, 2).gameObject.tag = "Enemy";
		Box ("Enemy (2)", 0, 6, 20, 2).gameObject.tag = "Enemy";
		// Its top face lies at y = 0 (centre −50 plus half of 100).
		Box ("floor", 0, -50, 0, 100);
		var crate = Box ("crate", 10, 6, 10, 1).gameObject;
		crate.AddComponent<Rigidbody> ();
		crate.AddComponent<RaycastExample> ();
	}

	static void Touches (TouchPhase phase, float x, float y) => Input.touches = new[] { new Touch { phase = phase, position = new Vector2 (x, y) } };

	/// <summary>Runs one command, then one frame.</summary>
	public static void Command (string line)
	{
		// Runs of spaces count as one separator, and a blank line returns here without running a
		// frame.
		var a = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return;
		// The invariant culture means decimals take a dot on any locale; a missing or non-numeric
		// word throws.
		float F (int i) => float.Parse (a[i], CultureInfo.InvariantCulture);
		var target = a.Length > 1 ? GameObject.Find (a[1]) : null;
		// The position comes from the third and fourth words when both are given and is (0, 0)
		// otherwise.
		PointerEventData Pointer () => new PointerEventData { position = a.Length > 3 ? new Vector2 (F (2), F (3)) : new Vector2 () };
		GameObject bullet = null;
		// Only these commands take an object name; if the name matches no active object, a notice
		// is printed and no frame runs.
		if (a.Length > 1 && !target && new[] { "call", "down", "up", "drag", "shoot" }.Contains (a[0])) {
			Console.WriteLine ("no active object " + a[1]);
			return;
		}
		switch (a[0]) {
		case "call":
			// An optional fourth word is sent as a string, and Engine.Call converts it to the
			// parameter's type; if no behaviour has the method, that is logged to standard error.
			target.SendMessage (a[2], a.Length > 3 ? a[3] : null, SendMessageOptions.RequireReceiver);
			break;
		case "down":
			target.GetComponent<IPointerDownHandler> ()?.OnPointerDown (Pointer ());
			break;
		case "up":
			target.GetComponent<IPointerUpHandler> ()?.OnPointerUp (Pointer ());
			break;
		case "drag":
			target.GetComponent<IDragHandler> ()?.OnDrag (Pointer ());
			break;
		case "swipe":
			// Began and Moved each get a frame of their own, and Ended is read by the frame at the
			// end of Command, so a swipe takes three frames.
			Touches (TouchPhase.Began, F (1), F (2));
			Engine.Step (Engine.frameTime);
			Touches (TouchPhase.Moved, F (3), F (4));
			Engine.Step (Engine.frameTime);
			Touches (TouchPhase.Ended, F (3), F (4));
			break;
		case "key":
			// The key counts as held for just the one frame that follows, for example "key
			// Escape".
			Input.held.Add (Enum.Parse<KeyCode> (a[1]));
			break;
		case "shoot":
			// The bullet lives for one frame at the target's position, so it overlaps the target
			// on that frame's fixed step; with timeScale 0 there is no fixed step and so no
			// trigger.
			bullet = Box ("bullet_enemy(Clone)", 0, 0, 0, 0.2f).gameObject;
			bullet.transform.position = target.transform.position;
			break;
		case "reward":
			Preferences.Instance.seereward = true;
			break;
		case "wait":
			// The time is rounded to whole frames: "wait 1" runs 50 frames, and Command then adds
			// one more.
			Engine.Step (F (1));
			break;
		case "show":
			Show ();
			break;
		case "scene":
			// An unknown name gives index −1, which leaves nothing pending; otherwise this frame
			// loads the scene at its end, and the next frame starts the scene's behaviours.
			Application.LoadLevel (a[1]);
			Engine.Step (Engine.frameTime);
			break;
		default:
			Console.WriteLine ("unknown command " + a[0]);
			break;
		}
		Engine.Step (Engine.frameTime);
		Input.touches = new Touch[0];
		Input.held.Clear ();
		// bullet is null except after shoot, and Destroy with null changes nothing.
		UnityEngine.Object.Destroy (bullet);
	}

	static void Show ()
	{
		var p = Preferences.Instance;
		// The scene is named through the loaded build index, and time prints with at most two
		// decimals.
		Console.WriteLine (FormattableString.Invariant ($"scene {Engine.scenes[Application.loadedLevel].name} timeScale {Time.timeScale} pause {AudioListener.pause} time {GameManager.time:0.##} Level {p.Level} LevelUnlock {p.LevelUnlock} RateUs {p.RateUs} health {p.health} seereward {p.seereward}"));
		// Lists objects active in the hierarchy in creation order, adding a slider value, text or
		// animator state where present.
		foreach (var g in Engine.objects.Where (g => g.activeInHierarchy))
			Console.WriteLine ("  " + g.name + " " + g.transform.position + " " + g.transform.localEulerAngles
				+ (g.GetComponent<Slider> () is Slider s ? " slider " + s.value : "")
				+ (g.GetComponent<Text> () is Text t ? " text " + t.text : "")
				+ (g.GetComponent<Animator> () is Animator m ? " animator " + m.state : ""));
	}
}
