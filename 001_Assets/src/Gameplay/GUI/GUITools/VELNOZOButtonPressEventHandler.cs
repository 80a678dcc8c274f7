/*
 * Raises an int event when a pointer presses the element, then keeps raising it while the press is
 * held. Repeats begin once press_delay_interval has passed, and fire every event_interval seconds
 * after that. The value passed grows every multi_interval seconds. Pointer up or exit stops the
 * repeats. All timing uses unscaled delta time, so it keeps counting when Time.timeScale is 0.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using LuaInterface;

namespace VELNOZO
{
	/// <summary>
	/// Serializable concrete UnityEvent so the int callback can be wired in the inspector.
	/// </summary>
	[System.Serializable]
	public class OnNumberHandler : UnityEvent<int>
	{
	}

	public class VELNOZOButtonPressEventHandler : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerExitHandler
	{
		private float start_press_time;
		private float start_multiplier_time;
		public OnNumberHandler OnPressingCallback = new OnNumberHandler ();

		public float event_interval = 0.1f;
		public float multi_interval = 1f;
		private int multiplier = 1;
		private float press_delay;
		public float press_delay_interval;

		public int multiplier_factor = 10;
		private int multiplier_count = 1;
		private bool is_updating;

		private void Reset ()
		{
			start_press_time = 0;
			start_multiplier_time = 0;
			multiplier = 1;
			multiplier_count = 1;
			press_delay = 0;
		}

		[NoToLua]
		public virtual void OnPointerDown (PointerEventData eventData)
		{
			// Timers and multiplier restart on each press, so the first invoke always passes 1.
			Reset ();
			is_updating = true;
			OnPressingCallback.Invoke (multiplier);
		}

		[NoToLua]
		public virtual void OnPointerUp (PointerEventData eventData)
		{
			is_updating = false;
		}

		[NoToLua]
		public virtual void OnPointerExit (PointerEventData eventData)
		{
			is_updating = false;
		}

		void Update ()
		{
			if (!is_updating) {
				return;
			}
			
			press_delay += Time.unscaledDeltaTime;
			if (press_delay < press_delay_interval) {
				return;
			}
			
			ProcessPressing ();
		}

		void ProcessPressing ()
		{
			start_press_time += Time.unscaledDeltaTime;
			if (start_press_time > event_interval) {
				OnPressingCallback.Invoke (multiplier);
				start_press_time = 0;
			}
			
			start_multiplier_time += Time.unscaledDeltaTime;
			if (start_multiplier_time > multi_interval) {
				// With factor 10, successive steps give 1*10, 2*10, 3*10, so the values sent run
				// 1, 10, 20, 30 as the press is held.
				multiplier = multiplier_count++ * multiplier_factor;
				start_multiplier_time = 0;
			}
		}
	}
}
