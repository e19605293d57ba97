using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Holding this arrow button turns the gun one way; releasing it stops the gun.
/// </summary>
public class GunArrowHandling : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public enum Direction { Up, Down, Left, Right }
	public Direction direction;

	public void OnPointerDown(PointerEventData data) 
	{
		Hold (true);
	}

	public void OnPointerUp(PointerEventData data) 
	{
		Hold (false);
	}

	void Hold(bool held) {
		Preferences.makevaluezero = !held;
		if (direction == Direction.Up)
			Preferences.moveup = held;
		else if (direction == Direction.Down)
			Preferences.movedown = held;
		else if (direction == Direction.Left)
			Preferences.moveleft = held;
		else
			Preferences.moveright = held;
	}
}
