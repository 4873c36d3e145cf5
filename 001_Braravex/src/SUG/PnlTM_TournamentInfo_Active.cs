using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.SUG.TM;
using Braravex.Unity.Engine.Localization;
using UnityEngine;
using UnityEngine.UI;
using Braravex.SOLBEVAN;

namespace Braravex.SUG
{
	/// <summary>
	/// Info panel for a running tournament: countdown to end and a play button.
	/// </summary>
	public class PnlTM_TournamentInfo_Active : PnlTM_TournamentInfo
	{
		private Text txtCountdown;

		private TournamentInfoViewWidget widget;

		/// <summary>
		/// The driving range and stats buttons are hidden; only play stays reachable.
		/// </summary>
		public override void Init()
		{
			base.Init();
			PopulateList();

			txtCountdown = this.FindComponent<Text>("TxtCountdown");

			var btnDr = this.FindComponent<Transform>("BtnDrivingRange");
			btnDr.gameObject.SetActive(false);

			var btnStats = this.FindComponent<Transform>("BtnStats");
			btnStats.gameObject.SetActive(false);

			var btnPlay = this.FindComponent<Button>("BtnPlayNow");
			btnPlay.onClick.AddListener(HandleOnBtnPlayClicked);
		}

		public override void Show()
		{
			base.Show();
			widget.Refresh(infoData);

			var subtitle = new LocalizationKey("GENERATED_Exportable/3_2_SUBTITLE");
			var subtitleTranslation = subtitle.GetTranslation();

			var txtSubtitle = this.FindComponent<Text>("TxtSubtitle");
			txtSubtitle.text = subtitleTranslation;
		}

		public override void Hide()
		{
			base.Hide();
		}

		private void PopulateList()
		{
			var contentRoot = RectTransform;

			var tiv = new TournamentInfoViewWidget();
			tiv.SetParent(contentRoot, false);
			widget = tiv;
		}

		public override void UpdateView()
		{
			base.UpdateView();
			if (isActiveAndEnabled) {
				// Counts down against server time, not device time, and stops at zero once the end
				// has passed. A delta of 1 day 2 h 3 min 4 s shows as 01:02:03:04; days above 99
				// show in full.
				var delta = infoData.EndDate - Main.GetSystem<SUGConfigReaderSystem>().Config.CurrentServerTime;
				if (delta < System.TimeSpan.Zero) {
					delta = System.TimeSpan.Zero;
				}
				var deltaString = string.Format("{0:00}:{1:00}:{2:00}:{3:00}", delta.Days, delta.Hours, delta.Minutes, delta.Seconds);

				txtCountdown.text = deltaString;
			}
		}

		/// <summary>
		/// Needs a GPS fix; without one a fullscreen notice is shown and no state change happens.
		/// Before the details have arrived there is nothing to start, so the press is ignored.
		/// </summary>
		private void HandleOnBtnPlayClicked()
		{
			if (!HasReceivedData) {
				return;
			}

			var hasGPSFix = Main.GetSystem<LocationInputProvider>().IsLocated;

			if (hasGPSFix) {
				// Players who have not done the tutorial hand the data to the tutorial panel
				// instead of starting the tournament directly.
				if (Main.GetSystem<SUGPersistentDataSystem>().GetData().hasCompletedTournamentTutorial) {
					Main.GetSystem<TournamentModeControlSystem>().StartTournament(Data);
				} else {
					Main.GetSystem<UISystem>().GetPanel<PnlDR_Tutorial>().TMData = Data;
				}
			// Fired in both located branches, tutorial or not.
			Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_PLAY);
			} else {
				var infoPanelDisplaySystem = Main.GetSystem<InfoPanelDisplaySystem>();
				infoPanelDisplaySystem.TryShowInfoFullscreen(InfoFullscreenPopupType.NO_GPS_DR_GATE);
			}
		}
	}
}
