/*
 * Drives the shared map screen. Init resolves the map systems, wires the swing, relocate and clubs
 * buttons and a club selector widget, and keeps the relocate icon in step with
 * GPSPositionMapCenterSystem's enabled state. Show activates map control and turns camera
 * following on, and Hide deactivates map control. While UpdateView is called, a ticker
 * periodically checks whether a location is known and shows or hides the NO_GPS fullscreen info.
 * Swing presses are only re-raised through OnBtnSwingPressed for outside listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using Braravex.Core.UI;
using Braravex.Unity.Engine;
using Braravex.SUG.Map;
using System;
using Braravex.Engine;
using Braravex.SUG.Networking;
using Braravex.Extensions;

namespace Braravex.SUG
{
	public class PnlMapShared : UIPanel
	{
		/// <summary>
		/// Raised only by the swing button. If it has no subscribers, a press does nothing.
		/// </summary>
		public event Action OnBtnSwingPressed;

		/// <summary>
		/// Created in the constructor with 1000. It advances only through UpdateView, which feeds
		/// it milliseconds, so GPS checks pause whenever UpdateView is not called.
		/// </summary>
		private readonly Ticker gpsStatusCheckTicker;
		private Sprite sprBtnRelocateIconEnabled;
		private Sprite sprBtnRelocateIconDisabled;
		private Image imgBtnRelocateIcon;
		private Image imgBtnClubsIcon;

		private Transform btnSwingOutline;
		private Button btnSwing;
		private Button btnClubs;

		private MapControlSystem mapControlSystem;
		private GPSPositionMapCenterSystem gpsMapCenterSystem;
		private LocationInputProvider locationInputProvider;

		private ClubSelectorWidget clubSelectorWidget;

		public PnlMapShared()
		{
			gpsStatusCheckTicker = new Ticker (1000);
			gpsStatusCheckTicker.OnTick += HandleOnGPSStatusCheckTick;
		}

		public override void Init ()
		{
			base.Init();

			mapControlSystem = Main.GetSystem<MapControlSystem>();
			locationInputProvider = Main.GetSystem<LocationInputProvider>();

			gpsMapCenterSystem = Main.GetSystem<GPSPositionMapCenterSystem>();
			gpsMapCenterSystem.OnUpdateEnabled += HandleOnEnableFollowPositionUpdated;

			btnSwingOutline = FindComponent<Transform>("BtnOutline");
			btnSwing = FindComponent<Button> ("BtnSwing");
			btnSwing.onClick.AddListener(HandleOnSwing);

			Button btnRelocate = FindComponent<Button> ("BtnRelocate");
			btnRelocate.onClick.AddListener(HandleOnRelocate);

			btnClubs = FindComponent<Button>("BtnClubs");
			btnClubs.onClick.AddListener (HandleOnBtnClubsPress);
			imgBtnClubsIcon = btnClubs.transform.FindComponent<Image>();

			var panelClubSelector = FindComponent<RectTransform>("PnlClubSelector");
			clubSelectorWidget = new ClubSelectorWidget(panelClubSelector);
			clubSelectorWidget.OnClubSelected += HandleOnClubSelected;

			sprBtnRelocateIconEnabled = ResourceManager.Self.Get<Sprite>("Images/Sprites/UI/PnlMapShared/T_UI_Map_Relocate_Enabled");
			sprBtnRelocateIconDisabled = ResourceManager.Self.Get<Sprite>("Images/Sprites/UI/PnlMapShared/T_UI_Map_Relocate_Disabled");
			imgBtnRelocateIcon = btnRelocate.transform.FindComponent<Image>();

			// Sets the relocate icon once from the current state, before any OnUpdateEnabled event
			// arrives. This call must stay after imgBtnRelocateIcon and both sprites are assigned,
			// or it would use unset fields.
			HandleOnEnableFollowPositionUpdated(Main.GetSystem<GPSPositionMapCenterSystem>().IsEnabled);
		}

		private void HandleOnClubSelected(Club club)
		{
			// Swaps the clubs button icon to the sprite path of the club chosen in the widget.
			imgBtnClubsIcon.sprite = ResourceManager.Self.Get<Sprite>(club.SpritePathIcon);
		}

		public override void Show ()
		{
			base.Show();

			mapControlSystem.SetActive(true);
			// Every Show turns following back on, even if the relocate button had turned it off
			// earlier.
			Main.GetSystem<GPSPositionMapCenterSystem>().EnableCameraFollowGPSPosition(true);
		}

		public override void Hide ()
		{
			base.Hide();

			// Hiding stops map control only; camera following and the ticker's accumulated time
			// are left as they are.
			mapControlSystem.SetActive(false);
		}

		public override void UpdateView ()
		{
			base.UpdateView();

			// Converts seconds to milliseconds, so a 0.02 s frame advances the ticker by 20.
			gpsStatusCheckTicker.Update(Time.deltaTime * 1000);
		}

        public void EnableSwingInput(bool isEnabled)
        {
			EnableBtnSwing(isEnabled);
			EnableBtnClubs(isEnabled);
        }

		public void EnableBtnSwing(bool isEnabled)
		{
			btnSwing.interactable = isEnabled;
			// The outline is visible only while swinging is allowed.
			btnSwingOutline.gameObject.SetActive(isEnabled);
		}

		public void EnableBtnClubs(bool isEnabled)
		{
			btnClubs.interactable = isEnabled;
		}

		public void ShowClubSelector()
		{
			clubSelectorWidget.Show();
		}

		private void HandleOnRelocate()
		{
			gpsMapCenterSystem.ToggleCameraFollowGPSPosition();
		}

		private void HandleOnEnableFollowPositionUpdated(bool enabled)
		{
			imgBtnRelocateIcon.sprite = enabled ? sprBtnRelocateIconEnabled : sprBtnRelocateIconDisabled;
		}

		private void HandleOnSwing()
		{
			if (OnBtnSwingPressed != null) OnBtnSwingPressed();
		}

		private void HandleOnBtnClubsPress()
		{
			// Presses during a show or hide animation are ignored, so a toggle never starts
			// mid-transition.
			if (clubSelectorWidget.IsAnimating) return;

			if (clubSelectorWidget.IsActive)
			{
				clubSelectorWidget.Hide();
			}
			else
			{
				clubSelectorWidget.Show();
			}
		}

		private void HandleOnGPSStatusCheckTick(Ticker ticker)
		{
			// Checked on every tick, not only on change, so the try-show or try-hide call repeats
			// each interval.
			var isLocated = locationInputProvider.IsLocated;

			if (!isLocated)
			{
				Main.GetSystem<InfoPanelDisplaySystem>().TryShowInfoFullscreen(InfoFullscreenPopupType.NO_GPS);
			}
			else
			{
				Main.GetSystem<InfoPanelDisplaySystem>().TryHideInfoFullscreen(InfoFullscreenPopupType.NO_GPS);
			}
		}
	}
}
