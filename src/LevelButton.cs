using UnityEngine;

/// <summary>
/// A level selection button: opens its level in the Gameplay scene once that level is unlocked.
/// </summary>
public class LevelButton : MonoBehaviour {
	public int level;

	public void OpenLevel() {
		GameObject.Find ("AudioSourcebtn").GetComponent<AudioSource> ().Play ();
		if (level <= Preferences.Instance.LevelUnlock) {
			Preferences.Instance.Level = level;
			Application.LoadLevel ("Gameplay");
		}
	}
}
