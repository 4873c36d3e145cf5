/*
 * Overlay menu whose content slides in from the middle right; its menu button fires the back
 * trigger on the game state system.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;

namespace Braravex.SUG {
	public class PnlBurgerMenuShared : UIPanel {
		#region Abstract Members

		public override bool IsOverlay { get { return true; } }

		const float PANEL_SLIDE_ANIMATION_DURATION = 0.4f;
		SlidePanelWidget slidePanelWidget;

		#endregion
		#region implemented abstract members of Panel
		
		public override void Init()
		{
			base.Init();
			var panel = this.FindComponent<UnityEngine.RectTransform>("PnlContent");

			slidePanelWidget = new SlidePanelWidget(panel, SlidePanelWidget.Anchor.MIDDLE_RIGHT, PANEL_SLIDE_ANIMATION_DURATION, true, false);

			var btnMenu = this.FindComponent<UnityEngine.UI.Button>("BtnMenu");
			btnMenu.onClick.AddListener(() => Main.GetSystem<GameStateSystem>().Fire(GameStateSystem.ON_BACK));
		}
		
		public override void Show() {
			// Base show runs first so the content is visible while it slides in.
			base.Show();
			slidePanelWidget.Show();
		}

		public override void Hide() {
			slidePanelWidget.Hide();
			// The base hide is delayed by the slide duration, so the panel stays active until the
			// 0.4 s slide-out has finished.
			SlaveMB.Self.ExecuteDelayed(base.Hide, PANEL_SLIDE_ANIMATION_DURATION);
		}

		public override void UpdateView() {
			base.UpdateView();
		}
		#endregion
	}

}
