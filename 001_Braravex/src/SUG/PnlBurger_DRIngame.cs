using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG {
	/// <summary>
	/// No UI Animations since this panel is oly visible while another panel is
	/// </summary>
	public class PnlBurger_DRIngame : UIPanel {

		public override bool IsOverlay { get { return true; } }

		//*
		//SYNC CHANGES WITH PnlBurger_TMIngame!
		//*

		public override void Init()
		{
			base.Init();

			Button btnProceed = this.FindComponent<Button>("BtnProceed");
			btnProceed.onClick.AddListener(() => Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_PROCEED));

			Button btnRestart = this.FindComponent<Button>("BtnRestart");
			// Restart is flagged as work in progress, and no click listener is added.
			btnRestart.FlagAsWIP();

			Button btnMenu = this.FindComponent<Button>("BtnDRMenu");
			btnMenu.onClick.AddListener(() => Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_PARENT_MENU));

			var panel = Main.GetSystem<UISystem>().GetPanel<PnlBurgerMenuShared>();
			// Closes only together with the shared burger menu, calling base Hide since this
			// class's Hide override does nothing.
			panel.OnHide += (UIPanel obj) => base.Hide();

			// Starts hidden after the buttons are wired.
			base.Hide();
		}
		
		public override void Show() {
			base.Show();
		}

		/// <summary>
		/// Hide requests are ignored so the panel stays up while the shared menu is open.
		/// </summary>
		public override void Hide() {
			//Do nothing, alse the button is not accessible
		}
		
		public override void UpdateView() {
			base.UpdateView();
		}

		private void HandleOnRestart() {
			Main.GetSystem<DrivingRangeSystem>().RestartRound();
			Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_RESTART);
		}
	}

}
