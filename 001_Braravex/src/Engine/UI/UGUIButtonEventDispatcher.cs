/*
 * Gives a Unity Button down, up and held events that fire only while the button is interactable.
 * The constructor adds a UGUIButtonEventDispatcherMB component to the button and hands it this
 * object's handlers, which check interactability and forward to the public events.
 */
using System;
using UnityEngine.UI;

using Braravex.Utility;

namespace Braravex.Engine.UI
{
	public class UGUIButtonEventDispatcher
	{
		public event Action<Button> OnDown;
		public event Action<Button> OnUp;
		public event Action<Button> OnHeld;

		public UGUIButtonEventDispatcher (Button button)
		{
			// Each dispatcher adds its own component, so calling AddDispatcher twice on one button
			// gives two independent components.
			UGUIButtonEventDispatcherMB eventDispatcher = button.gameObject.AddComponent<UGUIButtonEventDispatcherMB>();
			// The component's delegates keep this object alive for as long as the component
			// exists.
			eventDispatcher.RegisterEventHandlers(HandleOnUIPointerDown, HandleOnUIPointerUp, HandleOnUIPointerHeld);
		}

		private void HandleOnUIPointerDown(Button button)
		{
			if(!button.IsInteractable())
			{
				return;
			}

			if(OnDown != null)
			{
				OnDown(button);
			}
		}

		private void HandleOnUIPointerUp(Button button)
		{
			if(!button.IsInteractable())
			{
				return;
			}

			if(OnUp != null)
			{
				OnUp(button);
			}
		}

		private void HandleOnUIPointerHeld(Button button)
		{
			if(!button.IsInteractable())
			{
				return;
			}
			
			if(OnHeld != null)
			{
				OnHeld(button);
			}
		}
	}

	public static class UGUIButtonEventDispatcherExtension
	{
		public static UGUIButtonEventDispatcher AddDispatcher(this Button button)
		{
			return new UGUIButtonEventDispatcher(button);
		}
	}
}
