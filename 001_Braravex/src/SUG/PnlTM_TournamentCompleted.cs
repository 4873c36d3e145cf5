/*
 * Before the panel shows, it rebuilds one statistics bar per club and then asks the server for the
 * player's own statistics in the current tournament, covering the screen with the loading overlay
 * while it waits. A successful answer fills the round statistics widget and enables the share
 * button. Sharing formats a localized text from those statistics and the final hole name, and
 * hands it to SocialShareSystem. The stats and proceed buttons only fire game state triggers.
 */
using System;
using System.Collections.Generic;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.SUG.Networking;
using Braravex.SUG.Systems;
using Braravex.SUG.TM;
using Braravex.SUG.UI;
using Braravex.Unity.Engine.Localization;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG
{
	public class PnlTM_TournamentCompleted : UIPanel
	{
		/// <summary>
		/// Rebuilt on every Show. Add throws if Clubs yields the same club twice.
		/// </summary>
		private Dictionary<Club, StatisticsBar> clubStatBars = new Dictionary<Club, StatisticsBar>();
		private Button btnShare;
		private RectTransform pnlClubStats;
		private RectTransform pnlStatisticsRoot;

		private RoundStatisticsWidget roundStatsWidget;
		private LeaderboardEntryData statsData;

		public override void Init()
		{
			base.Init();
			var btnStats = this.FindComponent<Button>("BtnStats");
			btnStats.onClick.AddListener(() => {
				Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_STATS);
			});

			var btnDone = this.FindComponent<Button>("BtnProceed");
			btnDone.onClick.AddListener(() => {
				Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_PROCEED);
			});

			btnShare = this.FindComponent<Button>("BtnShare");
			btnShare.onClick.AddListener(OnShareButtonTriggered);

			pnlClubStats = this.FindComponent<RectTransform>("PnlClubStatisticBars");
			pnlStatisticsRoot = this.FindComponent<RectTransform>("PnlStatistics");

			roundStatsWidget = new RoundStatisticsWidget(this.FindComponent<RectTransform>("PnlRoundStats"));
			// Sharing stays off until statistics have loaded.
			btnShare.interactable = false;
		}

		private void Setup()
		{
			// Old bars are destroyed before the dictionary is cleared, so bars from an earlier
			// visit do not stay under pnlClubStats.
			foreach (var stat in clubStatBars.Values) {
				stat.Destroy();
			}

			clubStatBars.Clear();

			var clubs = Main.GetSystem<ClubSelectorSystem>().Clubs;

			foreach (var c in clubs) {
				var statsBar = new StatisticsBar();
				// Each bar gets a random fill in the range 0 to 1, not a value taken from the
				// loaded statistics.
				statsBar.SetValue(UnityEngine.Random.value);
				statsBar.SetParent(pnlClubStats, false);

				clubStatBars.Add(c, statsBar);
			}

			Main.GetSystem<TournamentModeControlSystem>();
		}

		private void OnShareButtonTriggered()
		{
			// statsData is null before the load, after a failed load, and when no tournament is
			// current, so the press does nothing.
			if (statsData == null) {
				return;
			}

			string shareText = (string)new LocalizationKey("GENERATED_Exportable/4_5_SHARE_BODY");
			var holeName = Main.GetSystem<TournamentModeControlSystem>().CurrentTournament.GetFinalHoleName();

			// The localized text must use {0} for hit count, {1} for time played, {2} for total
			// distance and {3} for the hole name, in that order.
			shareText = string.Format(shareText, statsData.HitCount, statsData.TimePlayed, statsData.TotalDistance, holeName);

			Main.GetSystem<SocialShareSystem>().ShareAll(shareText, OnSocialShareComplete);
		}

		private void OnSocialShareComplete()
		{
			btnShare.interactable = true;

			ParseShareObject.SaveShare("Tournament completed");
		}

		public override void Show()
		{
			// Bars are built before base.Show so the panel appears with the current club list.
			Setup();

			base.Show();
			RequestPlayerData();
		}

		private void RequestPlayerData()
		{
			var control = Main.GetSystem<TournamentModeControlSystem>();
			// Statistics of an earlier visit are not shared for this one.
			statsData = null;
			btnShare.interactable = false;

			// With no current tournament no request is made, so sharing stays disabled and the
			// round statistics widget is not refreshed.
			if (control.CurrentTournament != null) {
				Main.GetSystem<LoadingOverlayDisplaySystem>().Show();
				// The error callback only hides the overlay, leaving the share button disabled.
				Main.GetSystem<SUGDataProvider>().Request<TournamentPlayerResponse>(new GetTournamentPlayerSelf(control.CurrentTournament.TournamentId), OnPlayerDataLoaded, e => {
					Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
				});
			}
		}

		private void OnPlayerDataLoaded(TournamentPlayerResponse response)
		{
			// Any non-success response leaves statsData empty and sharing disabled, but the
			// overlay is hidden either way.
			if (response.r == Response.SUCCESS) {
				statsData = response.data.stats;

				// SetValues takes distance before time, unlike the share format, which puts time
				// before distance.
				roundStatsWidget.SetValues(statsData.HitCount, statsData.TotalDistance, statsData.TimePlayed);
				roundStatsWidget.Show();

				btnShare.interactable = true;
			}
			Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
		}

		public override void Hide()
		{
			base.Hide();
			// Hides the overlay as well, so one shown for a request that is still pending does not
			// stay up after the panel closes.
			Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
		}

		public override void UpdateView()
		{
			base.UpdateView();
		}
	}
}
