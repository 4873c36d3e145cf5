/*
 * Info panel for a tournament that is over. It hides the countdown, driving range and play
 * controls, and leaves only the stats button. That button gives PnlTM_StatsGlobal this
 * tournament's id and then fires ON_GOTO_STATS. Show refreshes the info widget from infoData and
 * sets the localized subtitle.
 */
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
	public class PnlTM_TournamentInfo_TooLate : PnlTM_TournamentInfo
	{
		private TournamentInfoViewWidget widget;

		public override void Init()
		{
			base.Init();
			PopulateList();

			var txtCountdown = this.FindComponent<Transform>("TxtCountdown");
			txtCountdown.gameObject.SetActive(false);

			var btnDr = this.FindComponent<Transform>("BtnDrivingRange");
			btnDr.gameObject.SetActive(false);

			var btnPlay = this.FindComponent<Transform>("BtnPlayNow");
			btnPlay.gameObject.SetActive(false);

			var btnStats = this.FindComponent<Button>("BtnStats");
			btnStats.onClick.AddListener(OnGoToStatsTriggered);
		}

		private void OnGoToStatsTriggered()
		{
			var panel = Main.GetSystem<UISystem>().GetPanel<PnlTM_StatsGlobal>();
			// The id is set before the trigger fires, so the stats panel knows its tournament when
			// the state changes.
			panel.SetTournamentId(infoData.Id);
			Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_STATS);
		}

		public override void Show()
		{
			base.Show();

			widget.Refresh(infoData);

			var subtitle = new LocalizationKey("GENERATED_Exportable/3_4_SUBTITLE");
			var subtitleTranslation = subtitle.GetTranslation();

			var txtSubtitle = this.FindComponent<Text>("TxtSubtitle");
			txtSubtitle.text = subtitleTranslation;
		}

		private void PopulateList()
		{
			var contentRoot = RectTransform;

			var tiv = new TournamentInfoViewWidget();
			tiv.SetParent(contentRoot, false);
			widget = tiv;
		}

		public override void Hide()
		{
			base.Hide();
		}

		public override void UpdateView()
		{
			base.UpdateView();
		}

		/// <summary>
		/// Drops the fetched details, so Data stays null and OnDataUpdated is never raised. Because
		/// data stays null, SetEventDetails never finds a match and asks the server again on every
		/// call.
		/// </summary>
		protected override void HandleOnEventDetailsReceived(TournamentData data)
		{
		}
	}
}
