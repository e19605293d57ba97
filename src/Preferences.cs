using UnityEngine;

/// <summary>
/// One object for the whole run: the player's saved progress in PlayerPrefs, the running level's
/// health and reward flag, and the gun's direction flags set by its arrow buttons.
/// </summary>
public class Preferences {

	public static readonly Preferences Instance = new Preferences ();

	public static bool moveup, movedown, moveleft, moveright, makevaluezero;

	public float health;
	public bool seereward;

	public int Level {
		get { return PlayerPrefs.GetInt ("Level", 1); }
		set { PlayerPrefs.SetInt ("Level", value); }
	}

	public int LevelUnlock {
		get { return PlayerPrefs.GetInt ("LevelUnlock", 1); }
		set { PlayerPrefs.SetInt ("LevelUnlock", value); }
	}

	public int RateUs {
		get { return PlayerPrefs.GetInt ("RateUs", 0); }
		set { PlayerPrefs.SetInt ("RateUs", value); }
	}
}
