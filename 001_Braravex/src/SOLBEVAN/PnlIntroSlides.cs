/*
 * Runs the intro as a sequence of three slides on the base slide-sequence panel. It keeps the
 * proceed button hidden until the last slide is reached, and at that point records that the intro
 * tutorial was completed. Init must finish before any slide change, because the slide-change
 * handler uses the button and the persistent data fetched there.
 */
using Braravex.Core;
using Braravex.Extensions;
using Braravex.SOLBEVAN.UI;
using Braravex.Unity.Engine;
using Braravex.Unity.Engine.Localization;
using UnityEngine;
using UnityEngine.UI;
using Braravex.SUG.Persistency;
using Braravex.SUG.UI;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{
  public class PnlIntroSlides : AbstractSlideSequencePanel
  {
    private Button btnProceed;
    private SUGPersistentDataSystem persistentDataSystem;
    private PersistentData persistentData;

    public override void Init()
    {
      base.Init();

      // The logo is used as a button that opens an external web page.
      Button btnSmart = this.FindComponent<Button>("ImgSmartLogo");
      btnSmart.onClick.AddListener(() =>
      {
        Application.OpenURL("http://www.sponsor.example");
      });

      btnProceed = this.FindComponent<Button>("BtnProceed");
      btnProceed.gameObject.SetActive(false);
      btnProceed.onClick.AddListener(() =>
      {
        // Proceeding leaves the intro through the game state machine, not by hiding the panel
        // directly.
        Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_PROCEED);
      });

      OnSlideChanged += UpdateScreenOnSlideChanged;

      persistentDataSystem = Main.GetSystem<SUGPersistentDataSystem>();
      // The data object is fetched once. The slide handler changes this object and then calls
      // Save.
      persistentData = persistentDataSystem.GetData();
    }

    void UpdateScreenOnSlideChanged()
    {
      // This runs on every slide change. Each time the last slide becomes active again, the flag
      // is set and saved again.
      if(IsLastSlideActive)
      {
        //show procceed button
        btnProceed.gameObject.SetActive(true);
        persistentData.hasCompletedIntroTutorial = true;
        persistentDataSystem.Save();
      }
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

    protected override GameObject SetupSlidePrefab()
    {
      // The slide prefab and the pagination dot are loaded with Resources.Load, not through
      // ResourceManager.
      return UnityEngine.Resources.Load<GameObject>("Prefabs/UI/Widgets/PnlSlidePrefab");
    }

    protected override void InitSlides()
    {
      // The slides are added in the order of these calls. Each one gets an image sprite, a body
      // localization key and a background swoosh sprite.
      AddSlide(ResourceManager.Self.Get<Sprite>("Images/Sprites/UI/Intro/T_UI_IntroScreen_Mixedreality_900x900px"),
        (LocalizationKey)"GENERATED_Exportable/0_1_1_BODY",
        ResourceManager.Self.Get<Sprite>("Images/Sprites/UI/Swooshes/Swoosh_Seite_06"));

      AddSlide(ResourceManager.Self.Get<Sprite>("Images/Sprites/UI/Intro/T_UI_IntroScreen_SmartphonezuGolfschlaeger_900x900px"),
        (LocalizationKey)"GENERATED_Exportable/0_1_2_BODY",
        ResourceManager.Self.Get<Sprite>("Images/Sprites/UI/Swooshes/Swoosh_Seite_07"));

      // The third slide alone also passes a footer localization key.
      AddSlide(ResourceManager.Self.Get<Sprite>("Images/Sprites/UI/Intro/T_UI_IntroScreen_Win_900x900px"),
        (LocalizationKey)"GENERATED_Exportable/0_1_3_BODY",
        ResourceManager.Self.Get<Sprite>("Images/Sprites/UI/Swooshes/Swoosh_Seite_08"),
        (LocalizationKey)"GENERATED_Exportable/0_1_3_BODY_FOOTER");
    }

    protected override Sprite SetupPaginationDotSprite()
    {
      return UnityEngine.Resources.Load<Sprite>("Images/Sprites/UI/PaginationDotPlaceholder");
    }
  }
}
