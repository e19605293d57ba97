// Stand-in for the Fader screen-fade UI asset: chained fade, pause and coroutine steps on a "ScreenFader" object.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fader : MonoBehaviour
{
	static Fader instance;
	/// <summary>The black overlay's opacity, 0 to 1.</summary>
	public float alpha;
	readonly Queue<IEnumerator> steps = new Queue<IEnumerator> ();
	bool running;

	public static Fader Instance {
		get {
			if (!instance)
				instance = new GameObject ("ScreenFader").AddComponent<Fader> ();
			return instance;
		}
	}

	public Fader FadeIn (float seconds) => Queue (Fade (1, seconds));

	public Fader FadeOut (float seconds) => Queue (Fade (0, seconds));

	public Fader Pause (float seconds) => Queue (Wait (seconds));

	public Fader StartCoroutine (MonoBehaviour owner, IEnumerator routine) => Queue (Begin (owner, routine));

	Fader Queue (IEnumerator step)
	{
		steps.Enqueue (step);
		if (!running)
			StartCoroutine (Run ());
		return this;
	}

	/// <summary>Runs the queued steps one after another.</summary>
	IEnumerator Run ()
	{
		running = true;
		while (steps.Count > 0) {
			var step = steps.Dequeue ();
			while (step.MoveNext ())
				yield return step.Current;
		}
		running = false;
	}

	IEnumerator Fade (float to, float seconds)
	{
		float from = alpha;
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			alpha = from + (to - from) * t / seconds;
			yield return null;
		}
		alpha = to;
	}

	IEnumerator Wait (float seconds)
	{
		yield return new WaitForSeconds (seconds);
	}

	IEnumerator Begin (MonoBehaviour owner, IEnumerator routine)
	{
		owner.StartCoroutine (routine);
		yield break;
	}
}
