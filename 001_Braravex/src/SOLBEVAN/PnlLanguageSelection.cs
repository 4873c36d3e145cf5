/*
 * Builds one language button for each supported language code under the button area. Pressing a
 * button stores the code in the player settings, saves them, switches the active localization and
 * moves the game state forward.
 */
using I2.Loc;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Unity.Engine;
using Braravex.Extensions;
using Braravex.Unity.Engine.Localization;
using Braravex.Utility;
using UnityEngine;
using Braravex.SUG.Persistency;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{/// <summary>
  /// The panel which lets the player choose between languages in the open world client.
  /// </summary>
  public class PnlLanguageSelection : UIPanel
  {
    private SUGPersistentDataSystem persistentDataSystem;
    private PersistentData persistentData;

    public override void Init()
    {
      base.Init();

      RectTransform buttonArea = this.FindComponent<RectTransform>("PnlButtonArea");
      GameObject buttonPrefab = ResourceManager.Self.Get<GameObject>("Prefabs/UI/Widgets/BtnLanguage");
      //get our supported languages
      string[] langCodes = new string[] { "de", "fr", "it" };
      //build buttons
      foreach (var item in langCodes)
      {
        GameObject go = Instantiate(buttonPrefab);
        go.transform.SetParent(buttonArea, false);
        UnityEngine.UI.Button button = go.FindComponent<UnityEngine.UI.Button>();
        // Each listener keeps its own copy of the code, so every button reports its own language.
        string languageCode = item;
        button.onClick.AddListener(() => HandleOnLanguageButtonSelected(languageCode));
        UnityEngine.UI.Text txtLabel = go.transform.FindComponent<UnityEngine.UI.Text>();
        string languageDescription = string.Empty;
        // If the code can't be parsed into a description, the label keeps the prefab's default
        // text.
        if (LanguageUtility.TryParseLanguageCode(item, out languageDescription))
        {
          txtLabel.text = languageDescription.ToLower();
        }
      }

      persistentDataSystem = Main.GetSystem<SUGPersistentDataSystem>();
      persistentData = persistentDataSystem.GetData();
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

    /// <summary>
    /// The choice is saved before the language is switched and the state is fired, so the stored
    /// setting already matches once the next screen loads.
    /// </summary>
    private void HandleOnLanguageButtonSelected(string languageCode)
    {
      Debug.Log("HandleOnLanguageButtonSelected@PnlLanguageSelection: " + languageCode);
      persistentData.PlayerSettings.currentLanguage = languageCode;
      persistentDataSystem.Save();
      LocalizationKey.SetLanguage(languageCode);
      Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_PROCEED);
    }
  }
}
