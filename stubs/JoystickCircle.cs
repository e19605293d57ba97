// Stand-in for the JoystickCircle on-screen joystick UI asset: the press point is the centre, a drag gives angle and force.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class JoystickCircle : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	public float radius = 100;
	/// <summary>0 straight up, positive toward the right.</summary>
	public float outputAngleRad;
	/// <summary>Distance from the centre over the radius, at most 1.</summary>
	public float outputForce;
	Vector2 centre;

	public void OnPointerDown (PointerEventData eventData) => centre = eventData.position;

	public void OnDrag (PointerEventData eventData)
	{
		float dx = eventData.position.x - centre.x, dy = eventData.position.y - centre.y;
		outputAngleRad = MathF.Atan2 (dx, dy);
		outputForce = Math.Min (1, MathF.Sqrt (dx * dx + dy * dy) / radius);
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		outputAngleRad = 0;
		outputForce = 0;
	}
}
