/*
 * Menu bar panel whose Init links a back button and a burger-menu button to GameStateSystem
 * triggers. Show, Hide and UpdateView only pass through to UIPanel.
 */
using Braravex.Core;
using Braravex.Core.UI;
using UnityEngine.UI;

namespace Braravex.SUG
{
	public class PnlMenuBar : UIPanel
	{
		public PnlMenuBar () { }

		public override void Init()
		{
			base.Init ();

			GameStateSystem gsSystem = Main.GetSystem<GameStateSystem> ();

			// The BtnBack button fires ON_BACK.
			Button btnBack = FindComponent<Button> ("BtnBack");
			btnBack.onClick.AddListener (() => {
				gsSystem.Fire(GameStateSystem.ON_BACK);
			});

			Button btnMenu = FindComponent<Button> ("BtnMenu");
			// Opening the menu is left entirely to whatever handles ON_BURGER_MENU.
			btnMenu.onClick.AddListener (() => { gsSystem.Fire(SUGGameStateTriggers.ON_BURGER_MENU); });
		}

		public override void Show () { base.Show (); }
		
		public override void Hide () { base.Hide (); }
		
		public override void UpdateView () { base.UpdateView (); }
	}
}
