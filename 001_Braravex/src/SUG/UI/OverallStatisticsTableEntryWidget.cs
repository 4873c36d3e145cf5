/*
 * Builds the table row for one driving range round. The row shows the round's date, its accuracy
 * as a rounded percentage, and one child result widget per target result under PnlResults. Destroy
 * removes those child widgets before the row itself.
 */
using System.Collections.Generic;
using Braravex.Extensions;
using Braravex.SUG.DR;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG.UI
{
	public class OverallStatisticsTableEntryResultWidget : UIWidget
	{
		private const string PREFAB_PATH = "Prefabs/UI/Widgets/DRStatisticsOverall/TableEntryResultWidget";

		public OverallStatisticsTableEntryResultWidget(DrivingRangeTargetResult result) : base(PREFAB_PATH)
		{
			// Takes the first Text found in the result prefab, with no name given.
			var txtDetail = Root.FindComponent<Text>();
			txtDetail.text = result.DataString;
		}
	}

	public class OverallStatisticsTableEntryWidget : UIWidget
	{
		private const string PREFAB_PATH = "Prefabs/UI/Widgets/DRStatisticsOverall/StatisticsTableEntryWidget";

		private readonly List<OverallStatisticsTableEntryResultWidget> widgets;

		public OverallStatisticsTableEntryWidget(DrivingRangeRoundResult result) : base(PREFAB_PATH)
		{
			var txtDate = Root.FindComponent<Text>("TxtDate");
			// Example: a timestamp on 7 March 2019 shows as 07.03.19.
			txtDate.text = result.TimeStamp.Date.ToString("dd.MM.yy");

			var txtAccuracy = Root.FindComponent<Text>("TxtOverallAccuracy");
			// Example: an accuracy of 0.876 becomes 87.6, rounds to 88, and shows as 88%.
			txtAccuracy.text = string.Format("{0}%", Mathf.RoundToInt(result.Accuracy * 100f));

			widgets = new List<OverallStatisticsTableEntryResultWidget>();

			var pnlResult = Root.FindComponent<RectTransform>("PnlResults");
			foreach (var res in result.Results) {
				var resultWidget = new OverallStatisticsTableEntryResultWidget(res);
				resultWidget.SetParent(pnlResult, false);

				widgets.Add(resultWidget);
			}
		}

		/// <summary>
		/// Child widgets are destroyed first, then base.Destroy removes the row.
		/// </summary>
		public override void Destroy()
		{
			foreach (var widget in widgets) {
				widget.Destroy();
			}

			base.Destroy();
		}
	}
}
