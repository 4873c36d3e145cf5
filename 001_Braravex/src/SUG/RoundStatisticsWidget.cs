/*
 * Shows a round's swing count, distance and elapsed time in three child panels of the root. The
 * constructor looks up each panel once by name. SetValues then finds the "TxtValue" text inside
 * each panel on every call and writes the formatted value, so all three panels must have been
 * found.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using Braravex.Extensions;

namespace Braravex.SUG
{
    namespace UI
    {
        public class RoundStatisticsWidget : UIWidget
        {
            // Variables
            RectTransform pnlUsedSwings;
            RectTransform pnlDistance;
            RectTransform pnlTime;
            // ------ -------------------------------------------------

            // Initialization
            // ------ -------------------------------------------------
            public RoundStatisticsWidget(RectTransform root) : base(root)
            {
                this.pnlUsedSwings = this.Root.FindComponent<RectTransform>("PnlUsedSwings");
                this.pnlDistance = this.Root.FindComponent<RectTransform>("PnlDistance");
                this.pnlTime = this.Root.FindComponent<RectTransform>("PnlTime");
            }
            // ------ -------------------------------------------------
            public void SetValues(int usedSwings, double distanceInKm, TimeSpan usedTime) 
            {
                this.pnlUsedSwings.FindComponent<Text>("TxtValue").text = usedSwings.ToString();
                // Two fixed decimals: 3.456 becomes "3.46".
                this.pnlDistance.FindComponent<Text>("TxtValue").text = distanceInKm.ToString("0.00");
                // TimeSpan's default format: 65 seconds shows as "00:01:05".
                this.pnlTime.FindComponent<Text>("TxtValue").text = usedTime.ToString();
            }
            // ------ -------------------------------------------------
        }
    }
}
