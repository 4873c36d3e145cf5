/*
 * In-game overlay with proceed, settings, rules and main menu buttons; it starts hidden and, like
 * the other burger panels, hides only when the shared burger menu hides, since its own Hide
 * override does nothing.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.SUG.TM;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG {
	public class PnlBurger_TMIngame : UIPanel {
		public override bool IsOverlay { get { return true; } }

		//*
		//SYNC CHANGES WITH PnlBurger_DRIngame!
		//*

		public override void Init()
		{
			base.Init();

			Button btnProceed = this.FindComponent<Button>("BtnProceed");
			btnProceed.onClick.AddListener(() => Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_PROCEED));

			Button btnSettings = this.FindComponent<Button>("BtnSettings");
			btnSettings.onClick.AddListener(() => Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_SETTINGS));
			
			Button btnRules = this.FindComponent<Button>("BtnRules");
			btnRules.onClick.AddListener(() => Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_RULES));
			
			Button btnMenu = this.FindComponent<Button>("BtnMainMenu");
			// The main menu button goes through a handler instead of a plain trigger so the
			// tournament can be ended first.
			btnMenu.onClick.AddListener(HandleOnBtnMenuPressed);

			var panel = Main.GetSystem<UISystem>().GetPanel<PnlBurgerMenuShared>();
			panel.OnHide += (UIPanel obj) => base.Hide();

			base.Hide();
		}

		public override void Show() {
			base.Show();
		}

		public override void Hide() {
			//Do nothing, alse the button is not accessible
		}

		public override void UpdateView() {
			base.UpdateView();
		}

		void HandleOnBtnMenuPressed() {
			// Order matters here: the tournament end call runs before the main menu trigger is
			// fired.
			Main.GetSystem<TournamentModeControlSystem>().EndTournament();
			Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_MAIN_MENU);
		}
	}

}
