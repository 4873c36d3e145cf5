/*
 * Overlay with main menu, settings and rules buttons, each firing its own game state trigger; it
 * starts hidden and hides together with the shared burger menu.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG {
	/// <summary>
	/// No UI Animations since this panel is oly visible while another panel is
	/// </summary>
	public class PnlBurger_DR : UIPanel {

		public override bool IsOverlay { get { return true; } }

		public override void Init()
		{
			base.Init();

			Button btnMenu = this.FindComponent<Button>("BtnMainMenu");
			btnMenu.onClick.AddListener(() => Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_BURGER_MENU));
			
			Button btnSettings = this.FindComponent<Button>("BtnSettings");
			btnSettings.onClick.AddListener(() => Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_SETTINGS));
			
			Button btnRules = this.FindComponent<Button>("BtnRules");
			btnRules.onClick.AddListener(() => Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_RULES));

			var panel = Main.GetSystem<UISystem>().GetPanel<PnlBurgerMenuShared>();
			// base.Hide is called directly because this class's Hide override is empty, so the
			// panel only disappears when PnlBurgerMenuShared hides.
			panel.OnHide += (UIPanel obj) => base.Hide();

			// Starts hidden after wiring; Show makes it visible.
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
	}

}
