/*
 * Panel with a single back button that fires GameStateSystem.ON_BACK when pressed. The Show, Hide
 * and UpdateView overrides only call the base.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.Unity.Engine.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG
{
	public class PnlTerms : UIPanel
	{
		public override void Init()
		{
			base.Init();

			var btnBack = this.FindComponent<Button>("BtnBack");
			btnBack.onClick.AddListener(() => {
				Main.GetSystem<GameStateSystem>().Fire(GameStateSystem.ON_BACK);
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
