/*
 * Builds one statistics table for a single difficulty. The title shows the difficulty's name, and
 * its background takes the difficulty's colour. One entry widget is then made for each of the
 * newest results. Entries are kept in a list so that Destroy can remove them before the table's
 * own root.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Braravex.Extensions;
using Braravex.SUG.DR;

namespace Braravex.SUG.UI
{
  public class OverallStatisticsTableWidget : UIWidget
  {
    private const string PREFAB_PATH = "Prefabs/UI/Widgets/DRStatisticsOverall/StatisticsTableWidget";
    private const int MAX_ENTRIES = 10;

    private readonly List<OverallStatisticsTableEntryWidget> widgets;

    public OverallStatisticsTableWidget(DifficultyLevel difficulty, List<DrivingRangeRoundResult> results) : base(PREFAB_PATH)
    {
      this.widgets = new List<OverallStatisticsTableEntryWidget>();

      var pnlTitle = Root.FindComponent<RectTransform>("PnlTitle");
      var txtTitle = pnlTitle.FindComponent<Text>("TxtTitle");
      txtTitle.text = difficulty.DisplayName;

      var imgBG = pnlTitle.FindComponent<Image>("ImgBG");
      var color = (Color)difficulty.Color;
      // Only RGB comes from the difficulty colour; the image keeps its own alpha from the prefab.
      imgBG.color = new Color(color.r, color.g, color.b, imgBG.color.a);

      // Rows are parented straight to the widget root, which acts as the content panel.
      var pnlContent = Root;

      // Newest results come first, capped at ten: 15 results show the 10 most recent, 4 show all
      // 4, and an empty list gives a title with no rows.
      var sortedResults = results
        .OrderByDescending(x => x.TimeStamp)
        .Take(MAX_ENTRIES)
        .ToList();

      foreach (var result in sortedResults)
      {
        var entryWidget = new OverallStatisticsTableEntryWidget(result);
        entryWidget.SetParent(pnlContent, false);
        this.widgets.Add(entryWidget);
      }
    }

    /// <summary>
    /// Child rows are destroyed first, then the table root through the base.
    /// </summary>
    public override void Destroy()
    {
      foreach (var widget in this.widgets)
      {
        widget.Destroy();
      }

      base.Destroy();
    }
  }
}
