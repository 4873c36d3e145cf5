/*
 * Top bar of the tournament map that shows completed targets, clubs remaining and time remaining,
 * and offers menu and stats buttons. Init finds the three text fields inside their named panels
 * and subscribes to the tournament system's progress and timer events. Each handler formats its
 * value and writes it straight into the matching text, so the bar only changes when those events
 * fire. The buttons do nothing but fire triggers on the game state system.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Engine;
using Braravex.Extensions;
using Braravex.SUG;
using Braravex.SUG.TM;
using Braravex.Unity.Engine.Localization;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG
{
    public class PnlTM_MapTopBar : UIPanel
    {
        /// <summary>
        /// Placed between the current and maximum value, giving text such as "3 / 9".
        /// </summary>
        const string NUMBER_SEPARATOR = " / ";

        Text txtTargetsCompleted;
        Text txtClubsRemaining;
        Text txtTimeRemaining;


        // [Initialization Groups]
        public override void Init()
        {
            base.Init();

            GameStateSystem gameStateSystem = Main.GetSystem<GameStateSystem>();

            // Menu buttons initialized.
            UnityEngine.UI.Button btnMenu = FindComponent<UnityEngine.UI.Button>("BtnMenu");
            // The game state system resolved above is captured by both button lambdas, so it is
            // looked up once at init instead of on every click.
            btnMenu.onClick.AddListener(() => { gameStateSystem.Fire(SUGGameStateTriggers.ON_BURGER_MENU); });
            UnityEngine.UI.Button btnStats = FindComponent<UnityEngine.UI.Button>("BtnStats");
            btnStats.onClick.AddListener(() => { gameStateSystem.Fire(SUGGameStateTriggers.ON_GOTO_STATS); });

            // Map information initialized.
            RectTransform pnlTargetsComplete = FindComponent<RectTransform>("PnlTargetsComplete");
            // Each info panel holds the Text that displays its value, and the lookup is done on
            // that panel rather than on the whole top bar.
            txtTargetsCompleted = pnlTargetsComplete.FindComponent<Text>();

            RectTransform pnlClubsRemaining = FindComponent<RectTransform>("PnlClubsRemaining");
            txtClubsRemaining = pnlClubsRemaining.FindComponent<Text>();

            RectTransform pnlTimeRemaining = FindComponent<RectTransform>("PnlTimeRemaining");
            txtTimeRemaining = pnlTimeRemaining.FindComponent<Text>();

            TournamentModeControlSystem tournamentModeControlSystem = Main.GetSystem<TournamentModeControlSystem>();
            tournamentModeControlSystem.OnSwingCountUpdated += HandleOnClubCountUpdated;
            tournamentModeControlSystem.OnCompletedHoleCountUpdated += HandleOnCompletedHoleCountUpdated;
            tournamentModeControlSystem.OnRemainingTimeUpdated += HandleOnRemainingTimeUpdated;
        }

        // [External Input Handling]
        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        // [PER FRAME UPDATING]
        public override void UpdateView()
        {
            base.UpdateView();
        }

        private string FormatNumberPair(int a, int b)
        {
            // For a = 3 and b = 9 this returns "3 / 9".
            return String.Format("{0}{1}{2}", a, NUMBER_SEPARATOR, b);
        }
        /// <summary>
        /// Despite its name, this handler is hooked to OnSwingCountUpdated, so the clubs text shows
        /// swing progress as value / max.
        /// </summary>
        private void HandleOnClubCountUpdated(Braravex.Engine.Progress<int> progress)
        {
            int currentValue = progress.Value;
            int maxValue = progress.Max;

            string numberPair = FormatNumberPair(currentValue, maxValue);
            txtClubsRemaining.text = numberPair;
        }


        private void HandleOnCompletedHoleCountUpdated(Braravex.Engine.Progress<int> progress)
        {
            int currentValue = progress.Value;
            int maxValue = progress.Max;

            string numberPair = FormatNumberPair(currentValue, maxValue);
            txtTargetsCompleted.text = numberPair;
        }



        private void HandleOnRemainingTimeUpdated(TimeSpan duration)
        {
            string stringRepresentation;

            // Switches format by size: with at least one hour left it shows hours:minutes and
            // drops the seconds, otherwise minutes:seconds, so 1 h 5 min shows "01:05" and 4 min 7
            // s shows "04:07". D2 pads each part to two digits.
            if(duration.Hours > 0)
            {
                stringRepresentation = String.Format("{0}:{1}", duration.Hours.ToString("D2"), duration.Minutes.ToString("D2"));
            } 
            else
            {
                stringRepresentation = String.Format("{0}:{1}", duration.Minutes.ToString("D2"), duration.Seconds.ToString("D2"));
            }


            txtTimeRemaining.text = stringRepresentation;
        }


    }
}
