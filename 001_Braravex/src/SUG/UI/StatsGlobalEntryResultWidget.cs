/*
 * Creates a result cell from its prefab and writes the given string into the Text component that
 * FindComponent returns when called without a name.
 */
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG.UI
{
  public class StatsGlobalEntryResultWidget : UIWidget
  {
    private const string PREFAB_PATH = "Prefabs/UI/Widgets/DRStatisticsOverall/TableEntryResultWidget";

    public StatsGlobalEntryResultWidget(string result) : base(PREFAB_PATH)
    {
      var txtResult = Root.FindComponent<Text>();
      txtResult.text = result;
    }
  }
}
