/*
 * Pressing this UI element enables missile shooting on the player's PlayerControl, and releasing
 * it disables shooting again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UpDownHandling : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public GameObject Player;

	public void OnPointerUp(PointerEventData data) 
	{
		Player.GetComponent<PlayerControl>().DisableShootMissile();

	}

	public void OnPointerDown(PointerEventData data) 
	{
		Player.GetComponent<PlayerControl>().EnableShootMissile();
		
	}
}
