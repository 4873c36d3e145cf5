using UnityEngine;
using System;
using Braravex.Extensions;
using Braravex.Unity.Engine.Localization;
using I2.Loc;
using UnityEngine.UI;

namespace Braravex.SUG
{
	/// <summary>
	/// Fills the tournament detail panel with localized city texts and images chosen by the city's
	/// id.
	/// </summary>
	public class TournamentInfoViewWidget : UIWidget 
	{
		// Variables
		// ------ -------------------------------------------------
		const string PREFAB_PATH = "Prefabs/UI/Widgets/PnlTournamentInfoView";

		public event Action<TournamentInfoViewWidget> OnSelected;
		// ------ -------------------------------------------------

		// Initialization
		// ------ -------------------------------------------------
		public TournamentInfoViewWidget () : base(PREFAB_PATH) {}
		// ------ -------------------------------------------------
		public void Refresh(TM.TournamentInfoData data)
		{
			Localize headerTxt = Root.FindComponent<Localize>("TxtHeader");
			// The Localize term and the text set directly are the same city name, so a later
			// re-localization (a language change) keeps it.
			headerTxt.Term = string.Format("GENERATED_Exportable/3_0_CITY{0}", data.Id);

			Text headerText = Root.FindComponent<Text>("TxtHeader");
			LocalizationKey key_1 = new LocalizationKey(string.Format("GENERATED_Exportable/3_0_CITY{0}", data.Id));
			string headerString = key_1.GetTranslation();
			headerText.text = headerString;
			// A missing sprite loads as null, leaving the image empty.
			Sprite headerSprite = Resources.Load<Sprite>(string.Format("Images/Sprites/Cities/IMG_HEADER_CITY{0}", data.Id));
			Root.FindComponent<Image>("ImgScenery").sprite = headerSprite;

			LocalizationKey key_2 = new LocalizationKey(string.Format("GENERATED_Exportable/3_1_BODY_1_CITY{0}", data.Id));
			string areaDescription = key_2.GetTranslation();
			Root.FindComponent<Text>("TxtTMDescription").text = areaDescription;

			LocalizationKey key_3 = new LocalizationKey(string.Format("GENERATED_Exportable/3_1_BODY_2_CITY{0}", data.Id));
			string areaDescription_2 = key_3.GetTranslation();
			Root.FindComponent<Text>("TxtPlayArea").text = areaDescription_2;
			Sprite areaMap = Resources.Load<Sprite>(string.Format("Images/Sprites/Cities/IMG_AREA_CITY{0}", data.Id));
			Root.FindComponent<Image>("ImgMap").sprite = areaMap;

			LocalizationKey key_4 = new LocalizationKey(string.Format("GENERATED_Exportable/3_1_BODY_3_CITY{0}", data.Id));
			string areaDescription_3 = key_4.GetTranslation();
			Root.FindComponent<Text>("TxtInfo").text = areaDescription_3;
		}
	}
}
