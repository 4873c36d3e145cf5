/*
 * Info panel for a tournament that has not started yet. It hides the play and stats buttons and
 * keeps a driving range button that fires ON_GOTO_DRIVING_RANGE. It also builds one
 * TournamentInfoViewWidget, which Show refreshes from infoData. UpdateView shows the time left
 * until the start. infoData comes from the base SetEventDetails, which has to run before Show or
 * UpdateView because both read it.
 */
using System;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.SUG.Networking;
using Braravex.SUG.TM;
using Braravex.SUG.UI;
using Braravex.Unity.Engine.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG
{
	public class PnlTM_TournamentInfo_TooEarly : PnlTM_TournamentInfo
	{
		private Text txtCountdown;

		private TournamentInfoViewWidget widget;

		public override void Init()
		{
			base.Init();
			PopulateList();

			txtCountdown = this.FindComponent<Text>("TxtCountdown");

			var btnPlay = this.FindComponent<Transform>("BtnPlayNow");
			btnPlay.gameObject.SetActive(false);

			var btnStats = this.FindComponent<Transform>("BtnStats");
			btnStats.gameObject.SetActive(false);

			var btnDr = this.FindComponent<Button>("BtnDrivingRange");
			btnDr.onClick.AddListener(() => {
				Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_DRIVING_RANGE);
			});
		}

		public override void Show()
		{
			base.Show();

			widget.Refresh(infoData);
		}

		public override void Hide()
		{
			base.Hide();
		}

		private void PopulateList()
		{
			// The info widget is parented straight to the panel's own RectTransform.
			var contentRoot = RectTransform;

			var tiv = new TournamentInfoViewWidget();
			tiv.SetParent(contentRoot, false);
			widget = tiv;
		}

		public override void UpdateView()
		{
			base.UpdateView();
			if (isActiveAndEnabled) {
				// Counts down against server time, as the tournament's state does, and stops at
				// zero once the start has passed.
				var delta = infoData.StartDate - Main.GetSystem<SUGConfigReaderSystem>().Config.CurrentServerTime;
				if (delta < TimeSpan.Zero) {
					delta = TimeSpan.Zero;
				}
				// Example: 2 days 3 h 4 min 5 s shows as 02:03:04:05. Once the start has passed,
				// it shows 00:00:00:00.
				var deltaString = string.Format("{0:00}:{1:00}:{2:00}:{3:00}", delta.Days, delta.Hours, delta.Minutes, delta.Seconds);

				txtCountdown.text = deltaString;
			}
		}
	}
}
