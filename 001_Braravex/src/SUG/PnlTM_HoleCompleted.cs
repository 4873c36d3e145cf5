/*
 * Shows the summary after a tournament hole is finished and lets the player share it or move on.
 * Init wires the buttons and subscribes to tournament and replay events, whose handlers only cache
 * the hole name, swing count and distance. Show later reads those cached values, together with the
 * current hole play duration, to fill the title and the round statistics widget. Sharing disables
 * the share button until the share system calls back.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.SUG.TM;
using Braravex.SUG.UI;
using System;
using UnityEngine;
using Braravex.Unity.Engine.Localization;
using UnityEngine.UI;
using Braravex.Extensions;
using Braravex.Utility;
using Braravex.SUG;
using Braravex.SUG.Networking;
using Braravex.SUG.Systems;
using DG.Tweening;
using Vectrosity;
using Braravex.SOLBEVAN;

namespace Braravex.SUG
{
    public class PnlTM_HoleCompleted : UIPanel
    {
        // This needs to be track individually in case the 
        // fail screen is shown, in which case this screen will
        // be skipped. This part of the key check is necessary to detect that.
        string playedHole = "Mockhole";

        UnityEngine.UI.Text txtTitle;
        Button  btnShare;

        private RoundStatisticsWidget roundStatsWidget;


        /// <summary>
        /// Filled by OnHoleCompleted and OnDistanceTravelledUpdated, which can fire while the panel
        /// is hidden, so Show reads whatever was cached last.
        /// </summary>
        private int numSwings;
        private float distanceTravelledKm;

        // [Initialization Groups]
        public override void Init()
        {
            base.Init();
            
            btnShare = FindComponent<UnityEngine.UI.Button>("BtnShare");
            btnShare.onClick.AddListener(onSocialShareTriggered);
            UnityEngine.UI.Button btnProceed = FindComponent<UnityEngine.UI.Button>("BtnProceed");
            // Proceeding leaves the choice of the next screen to the game state machine through
            // the ON_PROCEED trigger.
            btnProceed.onClick.AddListener( () => {
                GameStateSystem gameStateSystem = Main.GetSystem<GameStateSystem>();
                gameStateSystem.Fire(SUGGameStateTriggers.ON_PROCEED);
            });

            txtTitle = FindComponent<UnityEngine.UI.Text>("TxtTitle");

            roundStatsWidget = new RoundStatisticsWidget(FindComponent<RectTransform>("PnlRoundStats"));

            TournamentModeControlSystem tournamentModeControlSystem = Main.GetSystem<TournamentModeControlSystem>(); 
            tournamentModeControlSystem.OnSelectedTargetHole += OnTargetHoleSelected;
            tournamentModeControlSystem.OnHoleCompleted += OnHoleCompleted;

            Main.GetSystem<ReplayMetaDataProvider>().OnDistanceTravelledUpdated += OnDistanceTravelledUpdated;
        }

        private void OnDistanceTravelledUpdated(float distanceMeters)
        {
            // Converts the reported meters to kilometers for the stats widget, so 2500 m becomes
            // 2.5 km.
            distanceTravelledKm = distanceMeters / 1000f;
        }

        private void OnTargetHoleSelected(HoleData hole)
        {
        }

        private void OnHoleCompleted(string holeName, int hitCount)
        {
            playedHole = holeName;
            numSwings = hitCount;
        }



        // [UI EVENT HANDLING]
        void onSocialShareTriggered()
        {
            // Disabled so a second tap cannot start another share while one is in progress, and
            // OnShareComplete turns it back on.
            btnShare.interactable = false;
            string codedBodyText = (string)new LocalizationKey("GENERATED_Exportable/4_4_SHARE_BODY");
            int holesRemaining = Main.GetSystem<TournamentModeControlSystem>().NumHolesRemaining;
            // The localized template receives the swing count as {0}, the hole name as {1} and the
            // remaining hole count as {2}.
            string generatedBodyText = String.Format(codedBodyText, numSwings, playedHole, holesRemaining);

            Main.GetSystem<SocialShareSystem>().ShareAll(generatedBodyText, OnShareComplete);
        }


        void OnShareComplete()
        {
            btnShare.interactable = true;
            // The share is recorded under a fixed label only after the share system reports
            // completion.
            AssemblyCSharp.ParseShareObject.SaveShare("Hole completed");
        }


        // [External Input Handling]

        public override void Show()
        {
            base.Show();
            // Update title text (name of the hiit target hole).
            txtTitle.text = String.Format(SOLBEVANLoc._4_4_TITLE.GetTranslation(), playedHole);

            // Hole play duration is read live from the tournament system when the panel is shown,
            // unlike the swing count and distance, which come from cached event values.
            roundStatsWidget.SetValues(
                numSwings, 
                distanceTravelledKm,
                Main.GetSystem<TournamentModeControlSystem>().HolePlayDuration
                );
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
    }
}
