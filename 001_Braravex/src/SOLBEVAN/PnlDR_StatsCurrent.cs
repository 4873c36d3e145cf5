using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using System.Collections.Generic;
using Braravex.SOLBEVAN.UI;
using System;
using System.Linq;
using I2.Loc;
using AssemblyCSharp;
using Braravex.Engine.Map;
using Braravex.SUG.DR;
using Braravex.SUG.UI;
using Braravex.SUG;
using Braravex.SUG.Systems;

namespace Braravex.SOLBEVAN
{
    /// <summary>
    /// Result screen for the most recent driving range round, with share, play-again, menu and
    /// overall-stats actions. Nothing is built on Show. Instead, Init subscribes to the driving
    /// range system's round-ended event. The handler stores the round results, recolours and
    /// relabels the difficulty header, and rebuilds the statistics table from per-club results, a
    /// blank spacer row and a total row. Sharing reads the stored results, so it relies on at least
    /// one round having ended before the share button is pressed. The share button stays disabled
    /// from the press until the share completion callback runs.
    /// </summary>
    public class PnlDR_StatsCurrent : UIPanel
    {
        /// <summary>
        /// Widgets from the last table rebuild; they are destroyed and the list cleared before each
        /// new table is built.
        /// </summary>
        private readonly List<DRStatisticsEntryWidget> widgets = new List<DRStatisticsEntryWidget>();
        private Button btnShare;
        private RectTransform pnlStatisticsRoot;
        private Localize locTxtDifficulty;
        private Image imgDifficultyHeaderBackground;
        private Text txtDifficultyHeaderText;

        /// <summary>
        /// Assigned only by the round-ended handler and read by the share handler.
        /// </summary>
        private DrivingRangeRoundResult lastResults;

        public override void Init()
        {
            base.Init();

            var pnlDifficultyHeader = this.FindComponent<RectTransform>("PnlDifficulty");
            imgDifficultyHeaderBackground = pnlDifficultyHeader.FindComponent<Image>("ImgBackground");
            txtDifficultyHeaderText = pnlDifficultyHeader.FindComponent<Text>("TxtDifficulty");

            var btnSmartLogo = this.FindComponent<Button>("ImgSmartLogo");
            // The logo image doubles as a button that opens an external page through
            // Application.OpenURL.
            btnSmartLogo.onClick.AddListener(
                () =>
                {
                    Application.OpenURL("http://www.sponsor.example");
                }
            );

            var btnStatsOverall = this.FindComponent<Button>("BtnStatsOverall");
            btnStatsOverall.onClick.AddListener(
                () =>
                {
                    GameStateSystem system = Main.GetSystem<GameStateSystem>();
                    system.Fire(SUGGameStateTriggers.ON_PROCEED);
                }
            );

            btnShare = this.FindComponent<Button>("BtnShare");
            btnShare.onClick.AddListener(HandleOnBtnSharePressed);

            var btnPlayAgain = this.FindComponent<Button>("BtnPlayAgain");
            btnPlayAgain.onClick.AddListener(
                () =>
                {
                    GameStateSystem system = Main.GetSystem<GameStateSystem>();
                    system.Fire(SUGGameStateTriggers.ON_PLAY);
                }
            );

            var btnMenu = this.FindComponent<Button>("BtnMenu");
            btnMenu.onClick.AddListener(
                () =>
                {
                    GameStateSystem system = Main.GetSystem<GameStateSystem>();
                    system.Fire(SUGGameStateTriggers.ON_GOTO_PARENT_MENU);
                }
            );

            pnlStatisticsRoot = this.FindComponent<RectTransform>("PnlStatistics");

            // The difficulty label's text comes from a localization term chosen per round in the
            // round-ended handler.
            locTxtDifficulty = this.FindComponent<Text>("TxtDifficulty").GetComponent<Localize>();

            DrivingRangeSystem drSystem = Main.GetSystem<DrivingRangeSystem>();
            // Subscribed once in Init and never removed, so the table is rebuilt whenever a round
            // ends, even while this panel is hidden, and is ready when it is shown.
            drSystem.OnRoundEnded += HandleOnDrivingRangeRoundEnded;
        }


        private void HandleOnBtnSharePressed()
        {
            // Disabled so the share cannot be started again until HandleOnShareCompleted
            // re-enables it.
            this.btnShare.interactable = false;

            // Accuracy is treated as a fraction and turned into a whole percentage; for example,
            // 0.834 becomes 83.4 and rounds to 83.
            int accuracy = Mathf.RoundToInt(lastResults.Accuracy * 100f);
            DifficultyLevel difficulty = lastResults.Difficulty;

            string rawText = SOLBEVANLoc._SHARE_TEXT.GetTranslation();
            // The translated template receives the rounded percentage as argument 0 and the
            // difficulty display name as argument 1.
            string text = string.Format(rawText, accuracy, difficulty.DisplayName);

            Debug.Log("Share: " + text);

            SocialShareSystem socialShareSystem = Main.GetSystem<SocialShareSystem>();
            socialShareSystem.ShareAll(text, HandleOnShareCompleted, false);
        }

        private void HandleOnShareCompleted()
        {
            this.btnShare.interactable = true;

            // Reached only through the completion callback, so the share is recorded after it
            // finishes rather than when the button is pressed.
            ParseShareObject.SaveShare("Driving Range Stats");
        }


        private void HandleOnDrivingRangeRoundEnded(DrivingRangeRound round)
        {
            lastResults = round.GetResults();
            UnityEngine.Color color = lastResults.Difficulty.Color;
            // Only the RGB channels come from the difficulty colour; the header image keeps its
            // own alpha.
            imgDifficultyHeaderBackground.color = new UnityEngine.Color(color.r, color.g, color.b, this.imgDifficultyHeaderBackground.color.a);
            txtDifficultyHeaderText.text = lastResults.Difficulty.DisplayName;

            foreach (DRStatisticsEntryWidget widget in widgets)
            {
                widget.Destroy();
            }

            widgets.Clear();

            DifficultyLevel level = round.Difficulty;
            // The term is derived from the difficulty uid; for example, a uid of X gives the term
            // BTN_X.
            string term = string.Format("BTN_{0}", level.Uid);
            locTxtDifficulty.SetTerm(term, null);

            Club[] clubs = Main.GetSystem<ClubSelectorSystem>().Clubs;
            // One result per club, in the order the club selector lists them, so table rows follow
            // that order.
            List<DrivingRangeTargetResult> targetResults = clubs.Select(x => round.GetResult(x)).ToList();

            // Totals sum over all clubs; for example, scored 3 and 5 against required 5 and 5
            // gives 8 and 10.
            int scoredTotal = targetResults.Select(x => x.ScoredBalls).Sum();
            int requiredTotal = targetResults.Select(x => x.RequiredBalls).Sum();

            List<StatisticsTableEntry> entries = new List<StatisticsTableEntry>();
            entries.AddRange(targetResults.Select(x => (StatisticsTableEntry)x).ToList());

            // The total row is labelled Total and uses / between its scored and required values.
            var statisticsTableEntry = new StatisticsArrayTableEntry("Total", "/", scoredTotal, requiredTotal);
            // A blank spacer row separates the per-club rows from the total.
            entries.Add(new EmptyStatisticsTableEntry());
            entries.Add(statisticsTableEntry);

            for (int i = 0; i < entries.Count; i++)
            {
                StatisticsTableEntry entry = entries[i];
                // True only for the final entry, which is always the total row added above.
                bool isLast = i == entries.Count - 1;

                DRStatisticsEntryWidget widget = new DRStatisticsEntryWidget(entry.Label, entry.DataString, i, isLast);
                widget.SetParent(pnlStatisticsRoot, false);

                widgets.Add(widget);
            }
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
    }
}
