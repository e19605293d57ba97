// Stand-in for Unity's UI and event system: Slider, Text, Button and the pointer handlers.
using System;

namespace UnityEngine.UI
{
	public class Slider : Behaviour
	{
		public float minValue, maxValue = 1;
		float current;

		public float value {
			get => current;
			// Only this setter clamps. Unlike Unity, changing minValue or maxValue later does not
			// re-clamp the current value, and there is no wholeNumbers or onValueChanged.
			set => current = Math.Max (minValue, Math.Min (maxValue, value));
		}
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp (PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag (PointerEventData eventData);
	}
}
