/*
 * One row of a tournament list: a button whose label reflects the tournament's state, and a header
 * bound to a localisation term, both keyed on the data's Id. The constructor wires the button
 * click to raise OnSelected with this widget and writes the first label. Refresh rebuilds the
 * label from the same data object, so a changed State on that object shows only after Refresh
 * runs.
 */
using UnityEngine;
using Braravex.Extensions;
using System;
using I2.Loc;
using Braravex.Unity.Engine.Localization;
using UnityEngine.UI;

namespace Braravex.SUG
{
	public class TournamentListEntryWidget : UIWidget
	{
		// Variables
		// ------ -------------------------------------------------
		const string PREFAB_PATH = "Prefabs/UI/Widgets/PnlTournamentListEntry";
		/// <summary>
		/// Set once in the constructor. The reference never changes, but its State is read afresh
		/// each time the label is built.
		/// </summary>
		readonly TM.TournamentInfoData data;

		public event Action<TournamentListEntryWidget> OnSelected;
		// ------ -------------------------------------------------

		public TM.TournamentInfoData Data { get { return this.data; } }

		// Initialization
		// ------ -------------------------------------------------
		public TournamentListEntryWidget (TM.TournamentInfoData data) : base(PREFAB_PATH)
		{
			this.data = data;

			Button btn = Root.FindComponent<Button>();
			btn.onClick.AddListener(this.HandleOnButtonClicked);

			Localize headerTxt = Root.FindComponent<Localize>("TxtHeader");
			headerTxt.Term = string.Format("GENERATED_Exportable/3_0_SUBTITLE_CITY{0}", this.data.Id);	

			Text btnText = btn.transform.FindComponent<Text>();
			btnText.text = this.GetButtonLabelText();
		}
		// ------ -------------------------------------------------
		void HandleOnButtonClicked()
		{
			// With no subscribers, the click is ignored.
			if(this.OnSelected != null)
			{
				this.OnSelected(this);
			}
		}
		// ------ -------------------------------------------------
		public void Refresh()
		{
			Button btn = Root.FindComponent<Button>();
			Text btnText = btn.transform.FindComponent<Text>();
			btnText.text = this.GetButtonLabelText();
		}
		// ------ -------------------------------------------------
		// Extra Internal Methods
		// ------ -------------------------------------------------
		string GetButtonLabelText()
		{
			// Guard for missing data; data is assigned only in the constructor.
			if (this.data == null)
			{
				throw new System.ApplicationException("Data has not been fetched yet!");
			}

			// Each state maps to its own key: NOT_STARTED to the city's TOO_EARLY text, ACTIVE to
			// a shared play-now format holding the city name, and OVER to the city's TOO_LATE
			// text.
			TM.TournamentState state = this.data.State;

			if (state == TM.TournamentState.NOT_STARTED)
			{
				LocalizationKey keyNotStarted = new LocalizationKey(string.Format("GENERATED_Exportable/3_0_BTN_CITY{0}_TOO_EARLY", data.Id));
				string notStartedText = keyNotStarted.GetTranslation();
				return notStartedText;
			}

			if (state == TM.TournamentState.ACTIVE)
			{
				LocalizationKey keyMain = new LocalizationKey("GENERATED_Exportable/3_0_BTN_PLAYNOW");
				LocalizationKey keyPlaceholder = new LocalizationKey(string.Format("GENERATED_Exportable/3_0_CITY{0}", data.Id));
				// The play-now translation is used as a format string whose {0} receives the city
				// name from this Id's CITY key.
				string activeText = string.Format(keyMain.GetTranslation(), keyPlaceholder.GetTranslation());
				return activeText;
			}

			if (state == TM.TournamentState.OVER)
			{
				LocalizationKey keyOver = new LocalizationKey(string.Format("GENERATED_Exportable/3_0_BTN_CITY{0}_TOO_LATE", data.Id));
				string overText = keyOver.GetTranslation();
				return overText;
			}

			// Any other state value throws instead of leaving the button unlabelled.
			throw new Exception("Unknown EventLocationState: " + state.ToString());
		}
		// ------ -------------------------------------------------
	}
}
