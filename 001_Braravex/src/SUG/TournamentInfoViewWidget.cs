/*
 * Fills a tournament info panel from a TM.TournamentInfoData, keyed entirely on its Id. Refresh
 * inserts the Id into fixed patterns to build localisation keys and Resources paths. It then
 * writes the translated header, description, play-area and info texts, plus the header and map
 * sprites, into named children of the root. Calling it again with other data repaints the same
 * panel.
 */
using UnityEngine;
using System;
using Braravex.Extensions;
using Braravex.Unity.Engine.Localization;
using I2.Loc;
using UnityEngine.UI;

namespace Braravex.SUG
{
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
			// Example: Id 3 gives the key "GENERATED_Exportable/3_0_CITY3" and, below, the header
			// sprite path "Images/Sprites/Cities/IMG_HEADER_CITY3".
			LocalizationKey headerKey = new LocalizationKey(string.Format("GENERATED_Exportable/3_0_CITY{0}", data.Id));
			string headerString = headerKey.GetTranslation();
			headerText.text = headerString;
			// Resources.Load returns null when no sprite exists at the path, which leaves the
			// image with no sprite.
			Sprite headerSprite = Resources.Load<Sprite>(string.Format("Images/Sprites/Cities/IMG_HEADER_CITY{0}", data.Id));
			Root.FindComponent<Image>("ImgScenery").sprite = headerSprite;

			// The three body blocks use keys BODY_1 to BODY_3, each with the same Id.
			LocalizationKey descriptionKey = new LocalizationKey(string.Format("GENERATED_Exportable/3_1_BODY_1_CITY{0}", data.Id));
			string areaDescription = descriptionKey.GetTranslation();
			Root.FindComponent<Text>("TxtTMDescription").text = areaDescription;

			LocalizationKey playAreaKey = new LocalizationKey(string.Format("GENERATED_Exportable/3_1_BODY_2_CITY{0}", data.Id));
			string playAreaText = playAreaKey.GetTranslation();
			Root.FindComponent<Text>("TxtPlayArea").text = playAreaText;
			Sprite areaMap = Resources.Load<Sprite>(string.Format("Images/Sprites/Cities/IMG_AREA_CITY{0}", data.Id));
			Root.FindComponent<Image>("ImgMap").sprite = areaMap;

			LocalizationKey infoKey = new LocalizationKey(string.Format("GENERATED_Exportable/3_1_BODY_3_CITY{0}", data.Id));
			string infoText = infoKey.GetTranslation();
			Root.FindComponent<Text>("TxtInfo").text = infoText;
		}
	}
}
