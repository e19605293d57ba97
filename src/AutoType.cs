/*
 * Reveals the Text component's starting string one character at a time: Start saves and blanks it,
 * then a coroutine appends each letter, playing the optional sound each time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AutoType : MonoBehaviour
{
	public AudioClip sound;
	public float letterPause = 0.2f;
	string message;

	void Start ()
	{
		//fetch the current Text without this script
		message = gameObject.GetComponent<Text>().text;

		gameObject.GetComponent<Text>().text = "";

		StartCoroutine (TypeText ());

	}

	IEnumerator TypeText ()
	{
		foreach (char letter in message.ToCharArray()) {
			gameObject.GetComponent<Text>().text += letter;
			if (sound)
				GetComponent<AudioSource>().PlayOneShot (sound);
			// Each letter waits one frame and then letterPause seconds before the next.
			yield return 0;
			yield return new WaitForSeconds (letterPause);
		}

		yield return new WaitForSeconds (0.5f);


	}
}
