/*
 * Builds the main menu: Init wires most buttons to game-state triggers on GameStateSystem, and two
 * buttons open fixed external pages. Each Show toggles btnMediaPartner by the stored language,
 * shows the loading overlay and requests the player's tournament list. On success
 * SetActiveTournamentButton hides the overlay and shows or hides btnPlayNow. On error only the
 * overlay is hidden. Hide also hides the overlay.
 */
using Braravex.Core.UI;
using DG.Tweening;
using Braravex.SUG.TM;
using UnityEngine;
using UnityEngine.UI;
using Braravex.SUG.Networking;
using Braravex.SUG.UI;
using UnityEngine.Events;
using Braravex.Core;
using Braravex.Unity.Engine.Localization;

namespace Braravex.SUG
{
	public class PnlMainMenu : UIPanel
	{
		/// <summary>
		/// Cached in Init so that SetActiveTournamentButton can reach the active-tournament info
		/// panel.
		/// </summary>
		private UISystem uiSystem;

		private Button btnMediaPartner;
		/// <summary>
		/// Kept as a field because its visibility and label are reset on every Show through
		/// SetActiveTournamentButton.
		/// </summary>
		private Button btnPlayNow;

		public PnlMainMenu () { }

		public override void Init ()
		{
			base.Init ();

			uiSystem = Main.GetSystem<UISystem> ();
			// Resolved once here and captured by every trigger listener below.
			GameStateSystem gsSystem = Main.GetSystem<GameStateSystem> ();

			btnPlayNow = FindComponent<Button> ("BtnPlayNow");
			btnPlayNow.onClick.AddListener (() => {
				gsSystem.Fire (SUGGameStateTriggers.ON_GOTO_TOURNAMENT_INFO);
			});

			Button btnTournaments = FindComponent<Button>("BtnTournaments");
			btnTournaments.onClick.AddListener (() => {
				gsSystem.Fire(SUGGameStateTriggers.ON_GOTO_TOURNAMENT_LIST);
			});

			Button btnRules = FindComponent<Button> ("BtnRules");
			btnRules.onClick.AddListener (() => { 
				gsSystem.Fire(SUGGameStateTriggers.ON_GOTO_RULES); 
			});
			Button btnSettings = FindComponent<Button>("BtnSettings");
			btnSettings.onClick.AddListener (()=> { 
				gsSystem.Fire(SUGGameStateTriggers.ON_GOTO_SETTINGS);
			});

			Button btnDrivingRange = FindComponent<Button> ("BtnDrivingRange");
			btnDrivingRange.onClick.AddListener (() => { 
				gsSystem.Fire (SUGGameStateTriggers.ON_GOTO_DRIVING_RANGE);
			});

			Button btnSwingRecorder = FindComponent<Button> ("BtnSwingRecorder");
			btnSwingRecorder.onClick.AddListener (() => { 
				gsSystem.Fire (SUGGameStateTriggers.ON_GOTO_SWING_RECORDER);
			});

			Button btnSmartLogo = FindComponent<Button> ("BtnSmartLogo");
			btnSmartLogo.onClick.AddListener (() => {
				Application.OpenURL ("http://www.sponsor.example");
			});

			// Kept as a field because Show toggles this button's visibility.
			btnMediaPartner = FindComponent<Button> ("BtnBlickAmAbend");
			btnMediaPartner.onClick.AddListener (() => {
				Application.OpenURL ("http://www.mediapartner.example/");
			});
		}

		/// <summary>
		/// Only the first ACTIVE entry in list order is used. For [FINISHED, ACTIVE A, ACTIVE B], A
		/// fills the info panel and the label, and B is ignored. An empty list, or one with no
		/// ACTIVE entry, hides btnPlayNow.
		/// </summary>
		private void SetActiveTournamentButton(System.Collections.Generic.List<TournamentInfoData> results)
		{
			// This method runs as the request's success callback, so it ends the overlay that Show
			// started.
			Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();

			foreach(TournamentInfoData tournament in results)
			{
				if(tournament.State == TournamentState.ACTIVE)
				{
					uiSystem.GetPanel<PnlTM_TournamentInfo_Active>().SetEventDetails(tournament);
					btnPlayNow.transform.gameObject.SetActive(true);

					LocalizationKey locBtnPlayTournament = new LocalizationKey("GENERATED_Exportable/3_0_BTN_PLAYNOW");
					// The translated text is the format string, and the tournament's location name
					// fills its first placeholder.
					string locLabel = string.Format(locBtnPlayTournament.GetTranslation(), tournament.LocationName);

					btnPlayNow.transform.FindChild("TxtLabel").GetComponent<Text>().text = locLabel;
					
					// Returning here skips the hide below, which runs only when nothing ACTIVE was
					// found.
					return;
				}
			}
			// if no active tournament found ...
			btnPlayNow.transform.gameObject.SetActive(false);
		}

		public override void Show ()
		{
			base.Show ();

			string lang = Main.GetSystem<SUGPersistentDataSystem>().GetData().PlayerSettings.currentLanguage;
			// The button is shown only when the stored language is exactly "de".
			btnMediaPartner.gameObject.SetActive(lang == "de");

			SUGDataProvider dataProvider = Main.GetSystem<SUGDataProvider>();
			// The overlay stays up until one of the two callbacks hides it.
			Main.GetSystem<LoadingOverlayDisplaySystem>().Show();
			
			dataProvider.Request<System.Collections.Generic.List<TournamentInfoData>>(
				new GetTournamentList(Main.GetSystem<SUGUserManagementSystem>().PlayerID),
				(results) =>
				{
					SetActiveTournamentButton(results);
				},
				(e) =>
				{
					// On failure btnPlayNow keeps whatever state the previous Show left it in.
					Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
				}
				);
		}

		public override void Hide ()
		{
			base.Hide ();
			// Hides the overlay so it does not stay up if the panel closes while the request is
			// still pending.
			Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
		}
		
		public override void UpdateView ()
		{
			base.UpdateView ();
		}
	}
}
