/*
 * Shows driving range progress on the map screen: handlers subscribed once in Init keep three
 * counter texts in sync with driving range events, each written as "value/total". Show enters map
 * mode, enables swing input only when a target is active and hooks the shared map panel's swing
 * button, which Hide unhooks, so a swing press enters swing mode only while this panel is shown.
 * Selecting a target enables swing input and shows the club selector; completing it disables swing
 * input and resets the current target text.
 */
using AssemblyCSharp;
using DG.Tweening;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.SOLBEVAN;
using Braravex.Unity.Engine.Localization;
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;
using Braravex.SUG;
using Braravex.SUG.DR;

namespace Braravex.SOLBEVAN
{
	public class PnlDR_MapView : UIPanel
	{
		/// <summary>
		/// Shown in the current target text while no target is active, that is after a round starts
		/// or a target is completed.
		/// </summary>
		private const string NO_TARGET_SELECTED_PLACEHOLDER = "-";
		private const string NUMBER_SEPARATOR = "/";

		private PnlMapShared pnlMapShared;
		private DrivingRangeSystem drivingRangeSystem;

		private Text txtTargetsCompleted, txtTotalBallsRemaining, txtCurrentTargetHits;

		public override void Init()
		{
			base.Init();


			// Fetched in Init and used by Show and Hide, so Init must run first.
			pnlMapShared = Main.GetSystem<UISystem>().GetPanel<PnlMapShared>();

			var pnlTopBar = FindComponent<RectTransform>("PnlTopBar");

			// Button that opens a menu containing different options
			var btnMenu = pnlTopBar.FindComponent<Button>("BtnMenu");
			btnMenu.onClick.AddListener(() => Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_BURGER_MENU));

			// Button that shows players stats
			var btnStats = pnlTopBar.FindComponent<Button>("BtnStats");
			btnStats.onClick.AddListener(() => Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_STATS));

			var pnlTargetsComplete = FindComponent<RectTransform>("PnlTargetsComplete");
			txtTargetsCompleted = pnlTargetsComplete.FindComponent<Text>();

			var pnlCurrentTarget = FindComponent<RectTransform>("PnlCurrentTargetHits");
			txtCurrentTargetHits = pnlCurrentTarget.FindComponent<Text>();

			var pnlTotalBallsRemaining = FindComponent<RectTransform>("PnlBallsRemaining");
			txtTotalBallsRemaining = pnlTotalBallsRemaining.FindComponent<Text>();

			drivingRangeSystem = Main.GetSystem<DrivingRangeSystem>();
			// Subscribed once and not removed in this panel, so the texts also update while the
			// panel is hidden.
			drivingRangeSystem.OnRoundStarted += HandleOnDRRoundStarted;
			drivingRangeSystem.OnActiveTargetSelected += HandleOnActiveTargetSelected;
			drivingRangeSystem.OnActiveTargetCompleted += HandleOnActiveTargetCompleted;

			drivingRangeSystem.OnCompletedTargetCountUpdated += HandleOnCompletedTargetCountUpdated;
			drivingRangeSystem.OnActiveTargetScoredBallCountUpdated += HandleOnActiveTargetScoredBallCountUpdated;
			drivingRangeSystem.OnTotalRemainingBallCountUpdated += HandleOnTotalRemainingBallCountUpdated;
		}

		public override void Show()
		{
			// Paired with the removal in Hide, so each show and hide cycle adds and drops one
			// subscription.
			pnlMapShared.OnBtnSwingPressed += HandleOnBtnSwingPressed;

			base.Show();

			// Switch to Map Mode
			drivingRangeSystem.EnterDrivingRangeMapMode();

			// Enable Swing Input if a target is active
			pnlMapShared.EnableSwingInput(drivingRangeSystem.HasActiveTarget);

			ParseViewVisitObject.ViewVisited("Driving Range Map");
		}

		public override void Hide()
		{
			pnlMapShared.OnBtnSwingPressed -= HandleOnBtnSwingPressed;

			base.Hide();
		}

		public override void UpdateView()
		{
			base.UpdateView();
		}

		private string FormatNumberPair(int a, int b)
		{
			// E.g. 3 and 10 give "3/10".
			return string.Format("{0}{1}{2}", a, NUMBER_SEPARATOR, b);
		}

		private void ClearTargetRelatedFields()
		{
			txtCurrentTargetHits.text = NO_TARGET_SELECTED_PLACEHOLDER;
		}

		private void HandleOnActiveTargetCompleted(DrivingRangeTarget target)
		{
			pnlMapShared.EnableSwingInput(false);
			ClearTargetRelatedFields();
		}

		private void HandleOnActiveTargetSelected(DrivingRangeTarget target)
		{
			pnlMapShared.EnableSwingInput(true);
			pnlMapShared.ShowClubSelector();

			// Fills the hits text straight away from the target's scored and required counts.
			HandleOnActiveTargetScoredBallCountUpdated(target.ScoredBallCount, target.RequiredBallCount);
		}

		private void HandleOnTotalRemainingBallCountUpdated(int remaining, int total)
		{
			txtTotalBallsRemaining.text = FormatNumberPair(remaining, total);
		}

		private void HandleOnActiveTargetScoredBallCountUpdated(int progress, int total)
		{
			txtCurrentTargetHits.text = FormatNumberPair(progress, total);
		}

		private void HandleOnCompletedTargetCountUpdated(int progress, int total)
		{
			txtTargetsCompleted.text = FormatNumberPair(progress, total);
		}

		private void HandleOnDRRoundStarted(DrivingRangeRound round)
		{
			// Seeds the completed and remaining counters from the new round and shows the
			// placeholder until a target is selected.
			HandleOnCompletedTargetCountUpdated(round.CompletedTargetCount, round.TargetCount);
			HandleOnTotalRemainingBallCountUpdated(round.RemainingBallCount, round.TotalBallCount);
			ClearTargetRelatedFields();
		}

		private void HandleOnBtnSwingPressed()
		{
			Main.GetSystem<DrivingRangeSystem>().EnterSwingMode();
		}
	}
}
