/*
 * Turns a finished touch swipe into a one-step change of the player's Indicator cxx or cyy. Start
 * and last positions live in fields shared by every touch.
 */
using UnityEngine;

public class SwipeControll : MonoBehaviour {
	public Transform player;
	private Vector2 fp;
	private Vector2 lp;
	// Update is called once per frame
	void Update () {
		foreach (Touch touch in Input.touches) 
		{
			if(touch.phase == TouchPhase.Began)
			{
				fp = touch.position;
				lp = touch.position;
			}

			if(touch.phase == TouchPhase.Moved)
			{
				lp = touch.position;
			}

			if(touch.phase == TouchPhase.Ended)
			{
				// Horizontal travel is checked first, so a diagonal swipe with more than 5 pixels
				// of x travel changes only cxx.
				if(fp.x - lp.x > 5)
				{
					// The bound is checked before the step, so cxx can reach -7 or 7 and cyy -6 or
					// 6. For example, from -6 a left swipe gives -7, and further left swipes then
					// do nothing.
					if(player.gameObject.GetComponent<Indicator>().cxx >= -6)
					{
						player.gameObject.GetComponent<Indicator>().cxx--;
					}
				}
				else if(fp.x - lp.x < -5)
				{
					if(player.gameObject.GetComponent<Indicator>().cxx <= 6)
					{
						player.gameObject.GetComponent<Indicator>().cxx++;
					}
				}
				else if(fp.y - lp.y > 5)
				{
					if(player.gameObject.GetComponent<Indicator>().cyy >= -5)
					{
						player.gameObject.GetComponent<Indicator>().cyy--;
					}
				}
				else if(fp.y - lp.y < -5)
				{
					if(player.gameObject.GetComponent<Indicator>().cyy <= 5)
					{
						player.gameObject.GetComponent<Indicator>().cyy++;
					}
				}
			}
		}
	}
}
