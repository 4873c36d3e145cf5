/*
 * A loading overlay with a body text and a spinning icon, shown and hidden when
 * LoadingOverlayDisplaySystem raises its intents. It declares itself an overlay that stays visible
 * through panel transitions.
 */
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.Unity.Engine.Localization;
using UnityEngine;
using UnityEngine.UI;
using Braravex.SUG.UI;

namespace Braravex.SOLBEVAN.UI
{
  public class PnlLoadingOverlay : UIPanel
  {
    #region fields and props

    public override bool IsOverlay
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Returning true keeps the overlay up while panels change beneath it.
    /// </summary>
    public override bool DoNotHideOnTransition
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// A full 360-degree turn per second. The negative value turns the icon clockwise as seen on
    /// screen.
    /// </summary>
    private const float ICON_ROTATION_DEGREES_PER_SECOND = -360;

    private Text txtBody;
    private Image imgIcon;

    #endregion

    #region public methods

    public override void Init()
    {
      base.Init();

      Main.GetSystem<LoadingOverlayDisplaySystem>().OnShowIntent += HandleOnShowIntent;
      Main.GetSystem<LoadingOverlayDisplaySystem>().OnHideIntent += HandleOnHideIntent;

      txtBody = this.FindComponent<Text>("TxtBody");
      imgIcon = this.FindComponent<Image>("ImgIcon");

      Hide();
    }

    public override void Show()
    {
      Debug.Log("Show@PnlLoadingOverlay");

      base.Show();
    }

    public override void Hide()
    {
      Debug.Log("Hide@PnlLoadingOverlay");

      base.Hide();
    }

    public override void UpdateView()
    {
      base.UpdateView();

      // The angle scales with Time.deltaTime, so if UpdateView runs once per frame the icon turns
      // at a steady rate whatever the frame rate.
      imgIcon.rectTransform.Rotate(0, 0, ICON_ROTATION_DEGREES_PER_SECOND * Time.deltaTime);
    }

    #endregion

    #region event handlers

    private void HandleOnShowIntent(LocalizationKey bodyKey = null)
    {
      // A null key clears the body, so text from an earlier request never stays on screen.
      txtBody.text = bodyKey == null ? string.Empty : bodyKey.GetTranslation();
      Show();
    }

    private void HandleOnHideIntent()
    {
      Hide();
    }

    #endregion
  }
}
