/*
 * Panel for an ended tournament. Its stats button fires ON_GOTO_STATS, its main menu button fires
 * ON_GOTO_PARENT_MENU, and Show, Hide and UpdateView only call the base.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG
{
	public class PnlTM_TournamentEnded : UIPanel
	{
		public override void Init()
		{
			base.Init();
			var btnStats = this.FindComponent<Button>("BtnStats");
			btnStats.onClick.AddListener(() => {
				Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_STATS);
			});

			var btnExit = this.FindComponent<Button>("BtnMainMenu");
			btnExit.onClick.AddListener(() => {
				Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_PARENT_MENU);
			});
		}

		public override void Show()
		{
			base.Show();
		}

		public override void Hide()
		{
			base.Hide();
		}

		public override void UpdateView()
		{
			base.UpdateView();
		}
	}
}
