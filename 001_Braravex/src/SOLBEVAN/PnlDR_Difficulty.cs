/*
 * Offers three difficulty buttons; a press sets that difficulty on the driving range system,
 * starts a round, and fires the proceed trigger.
 */
using Braravex.Core;
using Braravex.Core.UI;
using System.Collections.Generic;
using UnityEngine.UI;
using Braravex.SUG.DR;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{
	public class PnlDR_Difficulty : UIPanel
	{
		public override void Init()
		{
			base.Init();

			var buttonToDifficulty = new Dictionary<Button, DifficultyLevel>
            {
				{ FindComponent<Button>("BtnEasy"), DifficultyLevel.EASY },
				{ FindComponent<Button>("BtnMedium"), DifficultyLevel.MEDIUM },
				{ FindComponent<Button>("BtnHard"), DifficultyLevel.HARD }
			};

			foreach (var kv in buttonToDifficulty)
			{
				// Copied into a local inside the loop so each listener keeps its own button's
				// difficulty.
				var difficulty = kv.Value;
				kv.Key.onClick.AddListener(() => HandleOnSelectDifficulty(difficulty));
			}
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

		/// <summary>
		/// The difficulty is set before the round is started, and only then does the state machine
		/// move on.
		/// </summary>
		private void HandleOnSelectDifficulty(DifficultyLevel difficulty)
		{
			var drSys = Main.GetSystem<DrivingRangeSystem>();
			drSys.SetDifficulty(difficulty);
			drSys.StartRound();

			Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_PROCEED);
		}
	}
}
