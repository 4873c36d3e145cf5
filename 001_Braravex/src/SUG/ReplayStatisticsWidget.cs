/*
 * Shows the distance travelled, the distance left to the target and a count during a replay, in
 * text fields found by name under the root. The constructor resolves each panel's "TxtData" child
 * (and the count panel's header) and then subscribes to three events of the ReplayMetaDataProvider
 * system. From then on each event rewrites its label. Show and Hide only defer to the base widget.
 */
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Braravex.SOLBEVAN;

namespace Braravex.SUG
{
  public class ReplayStatisticsWidget : UIWidget
  {
    private readonly Text txtDistanceSwing;
    private readonly Text txtDistanceRemaining;
    private readonly Text txtSwingCount;
    private readonly Text txtHeaderSwingCount;

    public ReplayStatisticsWidget(RectTransform rootInstance) : base(rootInstance)
    {
      var pnlDistanceSwing = Root.FindComponent<RectTransform>("PnlDistanceSwing");
      this.txtDistanceSwing = pnlDistanceSwing.FindComponent<Text>("TxtData");

      var pnlDistanceRemaining = Root.FindComponent<RectTransform>("PnlDistanceRemaining");
      this.txtDistanceRemaining = pnlDistanceRemaining.FindComponent<Text>("TxtData");

      var pnlSwingCount = Root.FindComponent<RectTransform>("PnlSwingCount");
      this.txtSwingCount = pnlSwingCount.FindComponent<Text>("TxtData");
      this.txtHeaderSwingCount = pnlSwingCount.FindComponent<Text>("TxtHeader");

      // Handlers are attached once here and are not tied to Show or Hide, so the labels keep
      // changing while the widget is hidden.
      var svc = Main.GetSystem<ReplayMetaDataProvider>();
      svc.OnDistanceToTargetUpdated += this.HandleOnDistanceToTargetUpdated;
      svc.OnDistanceTravelledUpdated += this.HandleOnDistanceTravelledUpdated;
      svc.OnRightValueUpdated += this.HandleOnRightValueUpdated;
    }

    public override void Show()
    {
      base.Show();
    }

    public override void Hide()
    {
      base.Hide();
    }

    private void HandleOnDistanceTravelledUpdated(float distanceMeters)
    {
      this.txtDistanceSwing.text = this.DistanceToString(distanceMeters);
    }

    private void HandleOnDistanceToTargetUpdated(float distanceMeters)
    {
      this.txtDistanceRemaining.text = this.DistanceToString(distanceMeters);
    }

    private void HandleOnRightValueUpdated(int count)
    {
      this.txtSwingCount.text = string.Format("{0}", count);
      // A count of exactly 1 picks the singular header; 0, 2 or any other value picks the plural
      // one.
      this.txtHeaderSwingCount.text = count == 1 ?
        SOLBEVANLoc._4_0_2_REPLAY_OVERALY_LABEL_RIGHT_SINGULAR.GetTranslation() :
        SOLBEVANLoc._4_0_2_REPLAY_OVERALY_LABEL_RIGHT_PLURAL.GetTranslation();
    }

    private string DistanceToString(float distanceMeters)
    {
      // The "####" format has no zero placeholder and no decimals, so 123.6 shows as "124m" and 0
      // shows as just "m".
      return string.Format("{0}m", distanceMeters.ToString("####"));
    }
  }
}
