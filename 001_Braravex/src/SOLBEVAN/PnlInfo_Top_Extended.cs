/*
 * A top overlay with a body text, an optional icon, an optional dimming background and one confirm
 * button, shown when InfoPanelDisplaySystem raises its extended show intent. It subscribes to no
 * hide intent: after Init hides it, it hides again only when its own confirm button is pressed.
 */
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.Unity.Engine;
using UnityEngine.UI;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{
  public class PnlInfo_Top_Extended : UIPanel
  {
    public override bool IsOverlay
    {
      get
      {
        return true;
      }
    }

    private Button btn;
    private Text txtBody;
    private Text txtBtnConfirmLabel;
    private Image imgIcon;
    private Image imgBGOverlay;

    public override void Init()
    {
      base.Init();


      Main.GetSystem<InfoPanelDisplaySystem>().OnShowInfoTopExtendedIntent += HandleOnShowIntent;


      btn = this.FindComponent<Button>("BtnConfirm");
      imgBGOverlay = this.FindComponent<Image>("ImgBGOverlay");
      txtBody = this.FindComponent<Text>("TxtBody");
      imgIcon = this.FindComponent<Image>("ImgIcon");
      // The label is looked up once, on the confirm button's own children, and reused for every
      // request.
      txtBtnConfirmLabel = btn.transform.FindComponent<Text>();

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

    private void HandleOnShowIntent(InfoTopExtendedData data, System.Action onPress)
    {
      Show();

      // Listeners from the previous request are cleared. Hide is registered first, so the panel
      // closes before the caller's callback runs.
      btn.onClick.RemoveAllListeners();
      btn.onClick.AddListener(Hide);
      btn.onClick.AddListener(() => onPress());

      txtBody.text = data.Body;
      txtBtnConfirmLabel.text = data.BtnLabel;

      // With no sprite path the icon is hidden, so no sprite of an earlier request shows.
      if (!string.IsNullOrEmpty(data.SpritePath))
      {
        imgIcon.sprite = ResourceManager.Self.Get<UnityEngine.Sprite>(data.SpritePath);
      }
      imgIcon.gameObject.SetActive(!string.IsNullOrEmpty(data.SpritePath));

      // HasOverlay toggles the background overlay image independently of the icon.
      imgBGOverlay.gameObject.SetActive(data.HasOverlay);
    }
  }
}
