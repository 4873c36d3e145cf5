/*
 * A compact top overlay that shows a body text when InfoPanelDisplaySystem raises its show intent
 * and hides when the system raises its hide intent.
 */
using Braravex.Core.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{
  public class PnlInfo_Top_Compact : UIPanel, IPointerClickHandler
  {
    public override bool IsOverlay
    {
      get
      {
        return true;
      }
    }

    private Text txtBody;

    public override void Init()
    {
      base.Init();


      Main.GetSystem<InfoPanelDisplaySystem>().OnShowInfoTopCompactIntent += HandleOnShowIntent;
      Main.GetSystem<InfoPanelDisplaySystem>().OnHideInfoTopCompactIntent += HandleOnHideIntent;


      txtBody = this.FindComponent<Text>("TxtBody");

      Hide();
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

    private void HandleOnShowIntent(InfoTopCompactData data)
    {
      // The panel is shown first and the text is written after. Both happen in the same call, so
      // the new text is already in place when the panel appears.
      Show();
      txtBody.text = data.Body;
    }

    private void HandleOnHideIntent()
    {
      Hide();
    }

    /// <summary>
    /// A click anywhere on the panel asks the system to hide the compact info. The panel does not
    /// call Hide here, so it disappears only through its hide-intent handler.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
      Main.GetSystem<InfoPanelDisplaySystem>().HideInfoTopCompact();
    }
  }
}
