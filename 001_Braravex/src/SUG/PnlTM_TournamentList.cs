/*
 * Lists the player's tournaments. Every time ValidationServerControlSystem reports success, it
 * requests the list for the current PlayerID and builds one entry widget per result under
 * PnlContent. Until the first success the list is empty. Show refreshes each row. Selecting a row
 * hands that row's info data to the info panel for its state and then fires that state's game
 * trigger.
 */
using System.Collections.Generic;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.SUG.Networking;
using Braravex.SUG.TM;
using Braravex.Unity.Engine.Localization;
using UnityEngine;

namespace Braravex.SUG
{
	public class PnlTM_TournamentList : UIPanel
	{
		private List<TournamentListEntryWidget> widgets;

		public override void Init()
		{
			base.Init();

			widgets = new List<TournamentListEntryWidget>();

			// Subscribed once in Init, so every later successful validation fetches and rebuilds
			// the list again.
			Main.GetSystem<ValidationServerControlSystem>().OnValidationSuccessful += HandleOnValidationSuccessful;
		}

		private void HandleOnValidationSuccessful()
		{
			var dataProvider = Main.GetSystem<SUGDataProvider>();
			dataProvider.Request<List<TournamentInfoData>>(new GetTournamentList(Main.GetSystem<SUGUserManagementSystem>().PlayerID), PopulateList);
		}

		/// <summary>
		/// Replaces the rows of an earlier fetch, so a repeated fetch shows each tournament once.
		/// </summary>
		private void PopulateList(List<TournamentInfoData> results)
		{
			// Looked up on every call rather than cached.
			var contentRoot = this.FindComponent<RectTransform>("PnlContent");

			foreach (var widget in widgets) {
				widget.Destroy();
			}
			widgets.Clear();

			foreach (var res in results) {
				var widget = new TournamentListEntryWidget(res);
				// Old widgets are destroyed before new ones subscribe, so each row that is shown
				// raises selection once.
				widget.OnSelected += HandleOnWidgetSelected;
				widget.SetParent(contentRoot, false);

				widgets.Add(widget);
			}
		}

		public override void Show()
		{
			base.Show();

			foreach (var widget in widgets) {
				widget.Refresh();
			}
		}

		public override void Hide()
		{
			base.Hide();
		}

		public override void UpdateView()
		{
			base.UpdateView();
		}

		private void HandleOnWidgetSelected(TournamentListEntryWidget widget)
		{
			var uiSystem = Main.GetSystem<UISystem>();
			var gameStateSystem = Main.GetSystem<GameStateSystem>();

			var data = widget.Data;

			// SetEventDetails runs before Fire, so the target panel already has infoData and its
			// request has started when the state change shows it. For example, an ACTIVE row goes
			// to PnlTM_TournamentInfo_Active with ON_GOTO_TOURNAMENT_INFO.
			if (data.State == TournamentState.NOT_STARTED) {
				uiSystem.GetPanel<PnlTM_TournamentInfo_TooEarly>().SetEventDetails(data);
				gameStateSystem.Fire(SUGGameStateTriggers.ON_GOTO_TOURNAMENT_INFO_TOO_EARLY);
			} else if (data.State == TournamentState.ACTIVE) {
				uiSystem.GetPanel<PnlTM_TournamentInfo_Active>().SetEventDetails(data);
				gameStateSystem.Fire(SUGGameStateTriggers.ON_GOTO_TOURNAMENT_INFO);
			} else if (data.State == TournamentState.OVER) {
				uiSystem.GetPanel<PnlTM_TournamentInfo_TooLate>().SetEventDetails(data);
				gameStateSystem.Fire(SUGGameStateTriggers.ON_GOTO_TOURNAMENT_INFO_TOO_LATE);
			} else {
				// Any other state throws before a trigger fires, so the current panel stays.
				throw new System.Exception("UnhandledTournamentState: " + data.State);
			}
		}
	}
}
