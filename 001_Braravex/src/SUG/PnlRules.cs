/*
 * Rules panel. The tutorial and back buttons fire game-state triggers, and the guidebook, rules
 * and FAQ buttons open URLs taken from localized SOLBEVANLoc keys.
 */
using Braravex.Core;
using DG.Tweening;
using Braravex.SUG.TM;
using UnityEngine.UI;
using Braravex.SUG.Networking;
using Braravex.Unity.Engine;
using Braravex.Core.UI;
using UnityEngine.Events;
using Braravex.Unity.Engine.Localization;
using Braravex.SOLBEVAN;

namespace Braravex.SUG
{
	public class PnlRules : UIPanel
	{
		public PnlRules () { }

		public override void Init ()
		{
			base.Init ();

			Button btnTutorial = FindComponent<Button>("BtnTutorial");
			// GameStateSystem is looked up on each click rather than cached in Init.
			btnTutorial.onClick.AddListener(()=> { Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_SHOW_TUTORIAL); });

			Button btnBack = FindComponent<Button> ("BtnBack");
			btnBack.onClick.AddListener (() => {
				Main.GetSystem<GameStateSystem>().Fire(GameStateSystem.ON_BACK);
			});

			Button btnGuidebook = FindComponent<Button> ("BtnGuidebook");
			btnGuidebook.onClick.AddListener (() => {
				// The translation is read at click time, so a language change after Init still
				// opens the page for the current language.
				UnityEngine.Application.OpenURL(SOLBEVANLoc._URL_GUIDEBOOK.GetTranslation());
			});

			Button btnRules = FindComponent<Button> ("BtnRules");
			btnRules.onClick.AddListener (() => {
				UnityEngine.Application.OpenURL(SOLBEVANLoc._URL_RULES.GetTranslation());
			});

			Button btnFaq = FindComponent<Button> ("BtnFaq");
			btnFaq.onClick.AddListener (() => {
				UnityEngine.Application.OpenURL(SOLBEVANLoc._URL_FAQ.GetTranslation());
			});
		}

		public override void Show ()
		{
			base.Show ();
		}

		public override void Hide ()
		{
			base.Hide ();
		}
		
		public override void UpdateView ()
		{
			base.UpdateView ();
		}
	}
}
