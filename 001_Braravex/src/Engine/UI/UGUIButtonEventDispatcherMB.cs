/*
 * Tracks whether a Button is pressed and reports the press, each frame while held, and the release
 * to three registered callbacks. buttonState guards the order: a second down before an up, or an
 * up without a down, is ignored, so each down pairs with at most one up. RequireComponent ensures
 * the Button that Start looks up is present.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Braravex.Engine.UI
{
	[RequireComponent(typeof(Button))]
	public class UGUIButtonEventDispatcherMB : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
	{
		private Action<Button> onUIPointerDown;
		private Action<Button> onUIPointerUp;
		private Action<Button> onUIPointerHeld;
		private Button button;
		private bool buttonState;

		public UGUIButtonEventDispatcherMB ()
		{}

		/// <summary>
		/// Calling this again replaces all three callbacks at once.
		/// </summary>
		public void RegisterEventHandlers(Action<Button> onUIPointerDown, Action<Button> onUIPointerUp, Action<Button> onUIPointerHeld)
		{
			this.onUIPointerDown = onUIPointerDown;
			this.onUIPointerUp = onUIPointerUp;
			this.onUIPointerHeld = onUIPointerHeld;
		}

		private void Start()
		{
			button = GetComponent<Button>();
		}

		private void Update()
		{
			// Held is raised once per frame for as long as buttonState stays true.
			if(!buttonState)
			{
				return;
			}

			if(onUIPointerHeld != null)
			{
				onUIPointerHeld(button);
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if(buttonState)
			{
				return;
			}

			buttonState = true;

			if(onUIPointerDown != null)
			{
				onUIPointerDown(button);
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if(!buttonState)
			{
				return;
			}

			buttonState = false;

			if(onUIPointerUp != null)
			{
				onUIPointerUp(button);
			}
		}
	}
}
