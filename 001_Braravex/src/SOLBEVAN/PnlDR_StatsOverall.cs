/*
 * Screen of accumulated driving range statistics across all stored rounds. It shows one accuracy
 * bar per club and an overall table built from every stored result and the difficulty levels that
 * were used. Bars are rebuilt whenever the club selector reports an updated club list and are
 * keyed by club. Show then indexes both that dictionary and the per-club accuracy map with each
 * current club, so both must contain every club or the lookup throws. The table widget is created
 * anew on every Show and destroyed on Hide.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.SOLBEVAN.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Braravex.SUG;
using Braravex.SUG.UI;
using Braravex.SUG.DR;

namespace Braravex.SOLBEVAN
{
    public class PnlDR_StatsOverall : UIPanel
    {
        /// <summary>
        /// Filled only by HandleOnClubsUpdated, so it is empty until the club selector has raised
        /// OnClubsUpdated at least once.
        /// </summary>
        private readonly Dictionary<Club, StatisticsBar> accuracyBars = new Dictionary<Club, StatisticsBar>();

        private DrivingRangeSystem drivingRangeSystem;
        private RectTransform pnlStatisticsRoot;
        private ScrollRect scrRoot;
        private OverallStatisticsWidget statisticsWidget;
        private RectTransform pnlAccuracy;

        public override void Init()
        {
            base.Init();

            drivingRangeSystem = Main.GetSystem<DrivingRangeSystem>();

            var btnSmartLogo = this.FindComponent<Button>("ImgSmartLogo");
            btnSmartLogo.onClick.AddListener(
                () =>
                {
                    Application.OpenURL("http://www.sponsor.example");
                }
            );

            var btnBack = this.FindComponent<Button>("BtnBack");
            btnBack.onClick.AddListener(
                () =>
                {
                    GameStateSystem system = Main.GetSystem<GameStateSystem>();
                    system.Fire(SUGGameStateTriggers.ON_GOTO_PARENT_MENU);
                }
            );

            pnlStatisticsRoot = this.FindComponent<RectTransform>("PnlStatisticsTableRoot");

            scrRoot = this.FindComponent<ScrollRect>("PnlScrollView");
            pnlAccuracy = this.FindComponent<RectTransform>("PnlClubStatisticBars");
            
            // Subscribed once in Init and never removed, so bars are rebuilt even while the panel
            // is hidden.
            Main.GetSystem<ClubSelectorSystem>().OnClubsUpdated += HandleOnClubsUpdated;
        }

        private void HandleOnClubsUpdated(Club[] clubs)
        {
            // Old bars are destroyed before the dictionary is cleared, so no bar from a previous
            // club list stays under the accuracy panel.
            foreach (StatisticsBar bar in accuracyBars.Values)
            {
                bar.Destroy();
            }
            accuracyBars.Clear();

            foreach (Club club in clubs)
            {
                var bar = new StatisticsBar();
                bar.SetParent(pnlAccuracy, false);
                // Dictionary.Add throws if the same club appears twice in the array.
                accuracyBars.Add(club, bar);
            }
        }

        public override void Show()
        {
            base.Show();

            // A vertical normalized position of 1 scrolls the view back to the top on every Show.
            scrRoot.verticalNormalizedPosition = 1f;

            List<DrivingRangeRoundResult> results = drivingRangeSystem.RetrieveAllResults();
            List<DifficultyLevel> difficultyLevels = drivingRangeSystem.UsedDifficultyLevels.ToList();

            Dictionary<Club, float> accuracyForClubs = drivingRangeSystem.GetAccuracyForClubs();

            foreach (Club c in Main.GetSystem<ClubSelectorSystem>().Clubs)
            {
                // The indexers throw KeyNotFoundException if a current club has no bar or no
                // accuracy entry.
                accuracyBars[c].SetValue(accuracyForClubs[c]);
            }

            // A new widget is built on every Show from freshly retrieved results, so the table
            // reflects rounds played since the last visit.
            statisticsWidget = new OverallStatisticsWidget(pnlStatisticsRoot, difficultyLevels, results);
        }


        public override void Hide()
        {
            base.Hide();

            // Guards against Hide running before any Show has created the widget.
            if (statisticsWidget != null)
            {
                statisticsWidget.Destroy();
            }
        }

        public override void UpdateView()
        {
            base.UpdateView();
        }
    }
}
