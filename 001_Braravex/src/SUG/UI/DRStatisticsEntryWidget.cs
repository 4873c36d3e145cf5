/*
 * Fills one prefab row with a label and the ToString of a value; the base gets the row index, the
 * colour-override flag and the dark grey background.
 */
using Braravex.Extensions;
using Braravex.SUG.DR;
using UnityEngine;

namespace Braravex.SUG.UI
{
  public class DRStatisticsEntryWidget : BaseTableEntryWidget
  {
    private const string PREFAB_PATH = "Prefabs/UI/Widgets/DRStatistics/PnlEntryWidget";

    public DRStatisticsEntryWidget(string label, object data, int rowIndex, bool useColorOverride) : base(PREFAB_PATH, rowIndex, useColorOverride, BACKGROUND_DARK_GREY)
    {
      var txtLabel = Root.FindComponent<UnityEngine.UI.Text>("TxtLabel");
      txtLabel.text = label;

      var txtData = Root.FindComponent<UnityEngine.UI.Text>("TxtData");
      // The data must not be null, since ToString is called on it directly.
      txtData.text = data.ToString();
    }
  }
}
