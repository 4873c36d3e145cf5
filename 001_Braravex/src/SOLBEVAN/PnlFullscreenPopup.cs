/*
 * Shows a full-screen overlay popup when InfoPanelDisplaySystem raises its show intent, and fills
 * in the header, the body, up to two buttons, an icon and a background sprite from the request
 * data. Init subscribes to the system's show and hide intents, looks up the child widgets by name
 * and starts hidden, so Init must run before any intent arrives. A pressed button first asks the
 * system to hide the popup for the stored request and then runs the caller's callback, if one was
 * given. Hide hands the icon sprite back to ResourceManager.
 */
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.Unity.Engine;
using UnityEngine;
using UnityEngine.UI;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{
  public class PnlFullscreenPopup : UIPanel
  {
    public override bool IsOverlay
    {
      get
      {
        return true;
      }
    }

    private Text txtHeader;
    private Text txtBody;
    private Image imgIcon;
    private Button btn1;
    private Button btn2;
    /// <summary>
    /// The request now on screen. HandleOnClose passes it back to the system and then clears it.
    /// </summary>
    private BaseInfoFullscreenPopupData data;
    private Image imgSwoosh;

    public override void Init()
    {
      base.Init();

      Main.GetSystem<InfoPanelDisplaySystem>().OnShowInfoFullscreenIntent += HandleOnShowPopupIntent;
      Main.GetSystem<InfoPanelDisplaySystem>().OnHideInfoFullscreenIntent += HandleOnHidePopupIntent;

      btn1 = this.FindComponent<Button>("BtnProceed");
      btn2 = this.FindComponent<Button>("BtnOptional");
      txtHeader = this.FindComponent<Text>("TxtHeader");
      txtBody = this.FindComponent<Text>("TxtBody");
      imgIcon = this.FindComponent<Image>("ImgIcon");
      imgSwoosh = this.FindComponent<Image>("ImgBackgroundElement");

      Hide();
    }

    public override void Show()
    {
      base.Show();
    }

    /// <summary>
    /// The icon sprite is taken off the Image before it is unloaded, so the Image never keeps a
    /// reference to a released asset. This check also makes repeated Hide calls harmless.
    /// </summary>
    public override void Hide()
    {
      base.Hide();

      if (imgIcon.sprite != null)
      {
        Sprite sprite = imgIcon.sprite;
        imgIcon.sprite = null;
        ResourceManager.Self.UnloadAsset<Sprite>(sprite);
      }
    }

    public override void UpdateView()
    {
      base.UpdateView();
    }

    private void HandleOnShowPopupIntent(BaseInfoFullscreenPopupData data, System.Action onBtn1Press, System.Action onBtn2Press)
    {
      Debug.Log("fill in InfoFullscreenPopupData data. body: " + data.Body + " head: " + data.Header);

      this.data = data;

      txtHeader.text = data.Header;
      txtBody.text = data.Body;

      btn1.gameObject.SetActive(data.HasBtn1);
      btn2.gameObject.SetActive(data.HasBtn2);

      if (data.HasBtn1)
      {
        btn1.transform.FindComponent<Text>().text = data.Btn1Label;
        // The same button objects are reused for every request, so the listeners of an earlier
        // request are cleared. HandleOnClose is added before the caller's callback, so the hide
        // request always runs first.
        btn1.onClick.RemoveAllListeners();
        btn1.onClick.AddListener(HandleOnClose);
        if (onBtn1Press != null)
        {
          btn1.onClick.AddListener(() => onBtn1Press());
        }
      }

      if (data.HasBtn2)
      {
        btn2.transform.FindComponent<Text>().text = data.Btn2Label;
        btn2.onClick.RemoveAllListeners();
        btn2.onClick.AddListener(HandleOnClose);
        if (onBtn2Press != null)
        {
          btn2.onClick.AddListener(() => onBtn2Press());
        }
      }

      Sprite iconSprite = null;
      // If the lookup fails, the Image object is hidden. The sprite field keeps whatever it held
      // before.
      bool hasIcon = ResourceManager.Self.TryGet<Sprite>(data.SpritePath, out iconSprite);
      if (hasIcon)
      {
        imgIcon.sprite = iconSprite;
      }
      imgIcon.gameObject.SetActive(hasIcon);

      Sprite swooshSprite = null;
      bool hasSwoosh = ResourceManager.Self.TryGet<Sprite>(data.SwooshSpritePath, out swooshSprite);
      if (hasSwoosh)
      {
        imgSwoosh.sprite = swooshSprite;
      }
      imgSwoosh.gameObject.SetActive(hasSwoosh);

      Show();
    }

    private void HandleOnHidePopupIntent()
    {
      Hide();
    }

    private void HandleOnClose()
    {
      // The system gets the stored data, so the hide applies to this popup's request.
      Main.GetSystem<InfoPanelDisplaySystem>().TryHideInfoFullscreen(data);
      data = null;
    }
  }
}
