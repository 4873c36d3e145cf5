/*
 * Splits round results by difficulty and builds one OverallStatisticsTableWidget per level under
 * "PnlStatisticsTableRoot". Tables appear in the order of the difficulty list. The tables are kept
 * so Destroy can tear them down.
 */
using System.Collections.Generic;
using Braravex.Extensions;
using Braravex.SUG.DR;
using UnityEngine;
using System.Linq;

namespace Braravex.SUG.UI
{
  public class OverallStatisticsWidget : UIWidget
  {
    private List<OverallStatisticsTableWidget> widgets;

    public OverallStatisticsWidget(RectTransform rootTransform, List<DifficultyLevel> difficultyLevels, List<DrivingRangeRoundResult> results) : base(rootTransform)
    {
      widgets = new List<OverallStatisticsTableWidget>();
      var pnlTableRoot = Root.FindComponent<RectTransform>("PnlStatisticsTableRoot");

      foreach (var d in difficultyLevels)
      {
        // Matching uses ==, so a result whose difficulty equals none of the listed levels appears
        // in no table.
        var difficultyResults = results.Where(x => x.Difficulty == d).ToList();
        var tableWidget = new OverallStatisticsTableWidget(d, difficultyResults);
        tableWidget.SetParent(pnlTableRoot, false);
        widgets.Add(tableWidget);
      }
    }

    public override void Destroy()
    {
      foreach (var widget in widgets)
      {
        widget.Destroy();
      }
    }
  }
}
